// Stand-in for the Android platform: java.io files and streams on System.IO.
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            // GetFullPath also collapses "." and ".." segments and throws on an empty path,
            // whereas Java's getAbsolutePath keeps such segments and accepts an empty name.
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }

    public interface ICloseable
    {
        void Close();
    }

    public abstract class OutputStream : Java.Lang.Object, ICloseable
    {
        public abstract void Write(byte[] buffer);

        public Task WriteAsync(byte[] buffer)
        {
            return Task.Run(() => Write(buffer));
        }

        public virtual void Close()
        {
        }
    }

    public class FileOutputStream : OutputStream
    {
        readonly FileStream _stream;

        /// <summary>Creates or truncates the file, as Java's does.</summary>
        public FileOutputStream(string name)
        {
            _stream = Open(name, FileMode.Create, System.IO.FileAccess.Write);
        }

        public override void Write(byte[] buffer)
        {
            _stream.Write(buffer, 0, buffer.Length);
        }

        public override void Close()
        {
            _stream.Dispose();
        }

        internal static FileStream Open(string name, FileMode mode, System.IO.FileAccess access)
        {
            try
            {
                return new FileStream(name, mode, access, FileShare.ReadWrite);
            }
            catch (System.IO.IOException e)
            {
                throw new FileNotFoundException(name + ": " + e.Message);
            }
            catch (System.UnauthorizedAccessException e)
            {
                throw new FileNotFoundException(name + ": " + e.Message);
            }
        }
    }

    public class RandomAccessFile : Java.Lang.Object, ICloseable
    {
        readonly FileStream _stream;

        public RandomAccessFile(File file, string mode) : this(file.AbsolutePath, mode)
        {
        }

        /// <summary>Mode "r" reads; "rw" also writes, creating the file.</summary>
        public RandomAccessFile(string name, string mode)
        {
            // Any mode other than "r" opens the file for reading and writing here, whereas Java's
            // RandomAccessFile throws IllegalArgumentException for any mode other than "r", "rw",
            // "rws" or "rwd".
            _stream = mode == "r"
                ? FileOutputStream.Open(name, FileMode.Open, System.IO.FileAccess.Read)
                : FileOutputStream.Open(name, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
        }

        /// <summary>The file's length; a file of the proc file system reports 0, as in Java.</summary>
        public long Length()
        {
            return _stream.Length;
        }

        /// <summary>Fills the array from the file pointer; the end of the file first throws.</summary>
        public void ReadFully(byte[] b)
        {
            try
            {
                _stream.ReadExactly(b, 0, b.Length);
            }
            catch (EndOfStreamException)
            {
                throw new EOFException();
            }
        }

        /// <summary>The next line, bytes taken as Latin-1 characters; null at the end of the file.</summary>
        public string ReadLine()
        {
            var line = new StringBuilder();
            int c = _stream.ReadByte();
            if (c < 0)
                return null;
            while (c >= 0 && c != '\n')
            {
                if (c == '\r')
                {
                    long mark = _stream.Position;
                    if (_stream.ReadByte() != '\n')
                        _stream.Position = mark;
                    break;
                }
                line.Append((char)c);
                c = _stream.ReadByte();
            }
            return line.ToString();
        }

        public void Close()
        {
            _stream.Dispose();
        }
    }

    public class EOFException : IOException
    {
        public EOFException() : base(null)
        {
        }
    }
}
