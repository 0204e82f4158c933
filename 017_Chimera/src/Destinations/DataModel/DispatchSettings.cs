/*
 * Bundles dispatch output options; a zeroed instance has FileType jpg and PrimaryDestinationIcon
 * None.
 */
namespace Chimera.Destinations.DataModel
{
    public enum FileTypes
    {
        jpg,
        pdf,
    }

    public struct DispatchSettings
    {
        public string Filename;
        public FileTypes FileType;
        public bool AskFileWhenSending;
        public DestinationIcon PrimaryDestinationIcon;
    }
}
