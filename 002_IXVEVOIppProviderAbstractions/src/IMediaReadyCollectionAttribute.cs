/*
 * Models one media-col entry: IMediaSize holds a size name with x and y dimensions, and
 * IMediaCollection adds margins, source and type around that size.
 */
using System;
using System.Xml.Serialization;

namespace IXVEVO.IppProvider.Abstractions
{
    public interface IMediaSize
    {
        String MediaSizeName { get; set; }

        int xDim { get; set; }

        int yDim { get; set; }

    }

    public interface IMediaCollection
    {
        IMediaSize Media { get; set; }

        int MediaBottomMargin { get; set; }

        int MediaLeftMargin { get; set; }

        int MediaRightMargin { get; set; }

        String MediaSource { get; set; }

        int MediaTopMargin { get; set; }

        String MediaType { get; set; }
    }

}
