/*
 * Writes a multi-page PDF in which each page shows one JPEG image, streaming the bytes to the
 * output file as it goes. StartFile opens the file and writes the header. Each InsertImage copies
 * a JPEG into an image object, and EndPage then adds a content stream and a page object sized from
 * the pixel size and dpi. EndFile writes the page tree, catalog, info object and cross-reference
 * table, then closes the file. m_ObjList records every object's byte offset so that the xref table
 * can be built at the end, and a failed InsertImage closes and deletes the output.
 */
using IXVEVO.LogHelper;
using PCLStorage;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Common
{
    public class PDFWriter
    {
        /// <summary>
        /// Image object dictionary: {0} is the image number, {1} and {2} the pixel size, {3} the
        /// byte count of the JPEG and {4} the colour space; /DCTDecode lets the JPEG bytes be
        /// stored unchanged.
        /// </summary>
        private const string PDF_IMAGE_HEADER =
            "<</Type /XObject /Subtype /Image /Name /Im{0} /Width {1} /Height {2} /Length {3} /ColorSpace {4} /BitsPerComponent 8 /Filter [ /DCTDecode ] >> stream\r";
        /// <summary>
        /// Body of the content stream object: {0} is its length and {1} the drawing commands.
        /// </summary>
        private const string PDF_IMAGE_FOOTER_1 =
            "<< /Length {0} \r" +
            ">>\r" +
            "stream\r" +
            "{1}" +
            "endstream\r" +
            "endobj\r";
        /// <summary>
        /// Start of a page object; {0} and {1} give the MediaBox width and height in points.
        /// </summary>
        private const string PDF_IMAGE_FOOTER_2 =
            "<<\r" +
            "/Type /Page\r" +
            "/MediaBox [0 0 {0} {1}]\r";
        /// <summary>
        /// Rest of the page object: {0} is the Pages object, {1} the image name number, {2} the
        /// image object and {3} the content stream object.
        /// </summary>
        private const string PDF_IMAGE_FOOTER_3 =
            "/Parent {0} 0 R \r" +
            "/Rotate 0 /Resources <<\r" +
            "/ProcSet [/PDF /ImageC /ImageB /ImageI]\r" +
            "/XObject <<\r" +
            "/Im{1} {2} 0 R\r" +
            " >>\r" +
            " >>\r" +
            "/Contents [ {3} 0 R\r" +
            "]\r" +
            ">>\r" +
            "endobj\r";
        /// <summary>
        /// Page tree object, written with its own object header because its number is reserved
        /// before its offset is known; {1} is the list of page references and {2} the page count.
        /// </summary>
        private const string PDF_ENDFILE_1 =
            "{0} 0 obj\r" +
            "<<\r" +
            "/Type /Pages\r" +
            "/Kids [{1}]\r" +
            "/Count {2}\r" +
            ">>\r" +
            "endobj\r";
        private const string PDF_ENDFILE_2 =
            "<<\r" +
            "/Type /Catalog\r" +
            "/Pages {0} 0 R  \r" +
            ">>\r" +
            "endobj\r";
        /// <summary>
        /// Info dictionary with every field left empty.
        /// </summary>
        private const string PDF_ENDFILE_3 =
            "<< /Creator ()\r" +
           "/CreationDate ()\r" +
           "/Author ()\r" +
           "/Producer ()\r" +
           "/Title ()\r" +
           "/Subject ()\r" +
           ">>\r" +
           "endobj\r";
        /// <summary>
        /// Cross-reference table and trailer: {0} and {2} count the objects including the free
        /// object 0, {1} holds one 20-byte line per object, and {5} is the byte offset where xref
        /// starts.
        /// </summary>
        private const string PDF_ENDFILE_4 =
            "xref\r" +
            "0 {0}\r" +
            "0000000000 65535 f \r" +
            "{1}" +
            "trailer\r" +
            "<<\r" +
            "/Size {2}\r" +
            "/Root {3} 0 R\r" +
            "/Info {4} 0 R\r" +
            ">>\r" +
            "startxref\r" +
            "{5}\r" +
            "%%EOF\r";

        /// <summary>
        /// Output stream; null means no file is open, which StartFile and InsertImage check.
        /// </summary>
        protected Stream m_fp;
        private StreamWriter m_writer;
        /// <summary>
        /// Byte offset of each object, where index i holds object i + 1; the Pages slot is added as
        /// 0 and patched in EndFile.
        /// </summary>
        protected System.Collections.Generic.List<ulong> m_ObjList;
        protected uint m_width;
        protected uint m_height;
        /// <summary>
        /// Object number of the current page's image object.
        /// </summary>
        protected int m_obj;
        /// <summary>
        /// Object number reserved for the page tree, or 0 before the first page.
        /// </summary>
        protected int m_pages_obj;
        /// <summary>
        /// Accumulated " N 0 R" references for the /Kids array.
        /// </summary>
        protected string m_pageList;
        /// <summary>
        /// Counts inserted images; it names each /ImN and supplies the page count.
        /// </summary>
        protected int m_imageNumber;
        protected IFile _doc;

        public PDFWriter()
        {
            m_fp = null;
            m_ObjList = null;
            m_height = 0;
            m_obj = 0;
            m_width = 0;
            m_pageList = null;
            m_pages_obj = 0;
            m_imageNumber = 0;
            m_writer = null;
        }

        /// <summary>
        /// Flushes buffered text first so Position includes everything written; without this,
        /// recorded offsets would lag behind the data.
        /// </summary>
        protected async Task<ulong> CurrentStreamPosition()
        {
            await m_writer.FlushAsync();
            return (ulong)(m_fp.Position);
        }

        /// <summary>
        /// Disposing the StreamWriter also closes m_fp; setting m_fp to null marks the writer as
        /// closed.
        /// </summary>
        protected async Task Save()
        {
            if (m_fp != null)
            {
                await m_writer.FlushAsync();
                m_writer.Dispose();

                m_fp.Dispose();
                m_fp = null;
            }
        }

        /// <summary>
        /// Finishes any file already open, then opens the new one and writes the header. Call
        /// InsertImage for each page, then EndFile. Objects, pages and images are numbered anew
        /// for each file.
        /// </summary>
        public async Task StartFile(IFile file)
        {
            if (m_fp != null)
            {
                await Save();
            }
            m_ObjList = null;
            m_obj = 0;
            m_pageList = null;
            m_pages_obj = 0;
            m_imageNumber = 0;

            _doc = file;
            m_fp = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite);
            m_writer = new StreamWriter(m_fp);

            await m_writer.WriteAsync("%PDF-1.7\r");
        }

        /// <summary>
        /// Records the current offset for the next object and writes its "N gen obj" header; the
        /// returned count is the new object number, so the first call gives 1.
        /// </summary>
        protected async Task<int> AddObj(int gen_num)
        {
            if (m_ObjList == null)
            {
                m_ObjList = new System.Collections.Generic.List<ulong>();
            }

            m_ObjList.Add(await CurrentStreamPosition());

            String str = (m_ObjList.Count).ToString() + " " + gen_num.ToString() + " obj" + "\r";

            await m_writer.WriteAsync(str);

            return m_ObjList.Count;
        }

        public async Task<bool> InsertImage(IFile file, ImageParams iparams)
        {
            bool succeed = false;

            try
            {


                // The JPEG is copied in 1024-byte chunks, and only the first chunk is examined to
                // choose the colour space before the object header is written.
                using (System.IO.Stream pImageStream = await file.OpenAsync(PCLStorage.FileAccess.Read))
                {
                    int quality = iparams.dpi;
                    uint imageX = iparams.width;
                    uint imageY = iparams.height;
                    if (m_fp != null)
                    {
                        m_width = imageX;
                        m_height = imageY;
                        m_imageNumber++;

                        long ImageLength = pImageStream.Length;
                        pImageStream.Seek(0, System.IO.SeekOrigin.Begin);

                        byte[] buffer = new byte[1024];
                        MemoryStream memstrm = new MemoryStream();
                        bool isFirstBlock = false;
                        Int64 bytesReadTotal = 0;
                        // AutoFlush pushes text out before raw bytes go to BaseStream, keeping the
                        // header and the image data in order.
                        m_writer.AutoFlush = true;

                        while (bytesReadTotal < ImageLength)
                        {

                            //read file in chunks in order to reduce memory consumption
                            int read = pImageStream.Read(buffer, 0, 1024);
                            bytesReadTotal += read;

                            // Stops if the stream ends before its reported length.
                            if (read == 0)
                                break;

                            // isFirstBlock becomes true once the header is out, so later chunks go
                            // straight to the file.
                            if (isFirstBlock)
                            {
                                m_writer.BaseStream.Write(buffer, 0, read);
                            }
                            else
                            {
                                memstrm.Write(buffer, 0, read);

                                // A result of 8 (one component) selects /DeviceGray; 24, 0 or -1
                                // selects /DeviceRGB.
                                int bitDepth = FindBitDepth(memstrm.ToArray());
                                m_obj = await AddObj(0);
                                await m_writer.WriteAsync(string.Format(PDF_IMAGE_HEADER, m_imageNumber.ToString(), m_width.ToString(), m_height.ToString(), ImageLength.ToString(), (bitDepth == 8) ? "/DeviceGray" : "/DeviceRGB"));
                                m_writer.BaseStream.Write(buffer, 0, read);
                                memstrm.Dispose();
                                isFirstBlock = true;
                            }
                        }

                        await m_writer.WriteAsync("endstream\r" +
                                               "endobj\r");
                        succeed = await EndPage(quality);

                    }
                }
            }

            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }

            // On failure the output is closed and its file deleted, and any error from the delete
            // is ignored. With m_fp then null, later InsertImage calls write nothing and return
            // false until StartFile.
            if (!succeed)
            {
                await Save();
                try
                {
                    await _doc.DeleteAsync();
                }

                catch (Exception)
                {
                }
            }

            return succeed;
        }

        /// <summary>
        /// Walks the JPEG segments from the SOI marker to the SOF0 (0xC0) frame header and returns
        /// its component count times 8. Example: an APP0 length of 16 at bytes 4–5 moves pos to 20;
        /// if bytes 20–21 are FF C0, byte 29 holds the components, giving 8 for grayscale or 24 for
        /// colour. Returns 0 if the buffer ends first and -1 for non-JPEG data or a missing marker.
        /// </summary>
        private int FindBitDepth(byte[] buff)
        {
            if ((buff.Length > 11) && (buff[0] == 0xFF) && (buff[1] == 0xD8))
            {
                int blocklength = buff[4] * 256 + buff[5];
                int pos = 4;
                do
                {
                    pos += blocklength;
                    if (pos + 9 >= buff.Length) return 0;
                    if (buff[pos] != 0xFF)
                        return -1;
                    if (buff[pos + 1] == 0xC0)
                    {
                        return buff[pos + 9] * 8;
                    }
                    pos += 2;
                    blocklength = buff[pos] * 256 + buff[pos + 1];

                } while (true);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Converts pixels to points at 72 per inch, so 2550 × 3300 pixels at 300 dpi give 612 ×
        /// 792 points. Then writes a content stream that scales the image to that size, followed by
        /// the page object.
        /// </summary>
        private async Task<bool> EndPage(double dpi)
        {
            bool retval = false;
            double width, height;
            
            width = m_width * 72.0 / dpi;
            height = m_height * 72.0 / dpi;

            if (m_obj > 0)
            {

                // The cm operator scales the 1×1 image space to the page size; /Length is
                // tmp.Length, which matches the byte count because the text is ASCII.
                string tmp = "q " + width.ToString("F2", CultureInfo.InvariantCulture) + " 0 0 " + height.ToString("F2", CultureInfo.InvariantCulture) + " 0.00 0.00 cm 1 g /Im" + m_imageNumber.ToString() + " Do Q" + "\r";
                int image_obj = await AddObj(0);

                await m_writer.WriteAsync(string.Format(PDF_IMAGE_FOOTER_1, tmp.Length, tmp));

                int page_obj = await AddObj(0);
                await m_writer.WriteAsync(string.Format(PDF_IMAGE_FOOTER_2, Math.Ceiling(width).ToString(), Math.Ceiling(height).ToString()));


                // The first page reserves the next object number for the page tree with a
                // placeholder offset, so every page can name its /Parent before the tree is
                // written. On the first page this is object 4, after image 1, content 2 and page
                // 3.
                if (m_pages_obj == 0)
                {
                    m_ObjList.Add(0);
                    m_pages_obj = m_ObjList.Count;
                }


                m_pageList = m_pageList + " " + page_obj.ToString() + " 0 R";

                await m_writer.WriteAsync(string.Format(PDF_IMAGE_FOOTER_3, m_pages_obj.ToString(),
                    m_imageNumber.ToString(), m_obj.ToString(), image_obj.ToString()));

                retval = true;
            }

            return retval;
        }

        /// <summary>
        /// If no page was added, this only closes the file.
        /// </summary>
        public async Task EndFile()
        {
            if (m_pages_obj > 0)
            {
                int numPages = m_imageNumber;
                // Fills the reserved page tree slot with its real offset now that the tree is
                // written here.
                m_ObjList[m_pages_obj - 1] = await CurrentStreamPosition();


                await m_writer.WriteAsync(string.Format(PDF_ENDFILE_1, m_pages_obj.ToString(), m_pageList, numPages.ToString()));

                int cat_obj = await AddObj(0);
                await m_writer.WriteAsync(string.Format(PDF_ENDFILE_2, m_pages_obj.ToString()));

                int info_obj = await AddObj(0);
                await m_writer.WriteAsync(PDF_ENDFILE_3);

                ulong xref = await CurrentStreamPosition();
                // Each offset becomes a 10-digit, zero-padded entry in object order, matching the
                // index layout of m_ObjList.
                string objPos = m_ObjList.Aggregate((string)null, (current, val) => current + val.ToString("0000000000", CultureInfo.InvariantCulture) + " 00000 n \r");

                // Size is Count + 1 to include the free entry for object 0.
                await m_writer.WriteAsync(string.Format(
                    PDF_ENDFILE_4,
                    (m_ObjList.Count + 1).ToString(),
                    objPos,
                    (m_ObjList.Count + 1).ToString(),
                    cat_obj.ToString(),
                    info_obj.ToString(),
                    xref.ToString()
                    ));
            }

            await Save();
        }
    }
}
