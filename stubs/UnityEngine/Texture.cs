// Stand-in of UnityEngine.Texture and Texture2D: nothing is drawn; LoadImage keeps the bytes and reads
// the size from a PNG or JPEG header.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        byte[] m_bytes = new byte[0];
        Color[] m_pixels;

        public TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public bool LoadImage(byte[] data)
        {
            if (data == null || !ReadSize(data)) return false;
            m_bytes = data;
            return true;
        }

        public byte[] EncodeToJPG()
        {
            return m_bytes;
        }

        // Pixels are kept as they are set (LoadImage decodes none); a blank texture's are clear.
        public Color[] GetPixels()
        {
            return m_pixels ?? new Color[width * height];
        }

        public void SetPixels(Color[] colors)
        {
            m_pixels = colors;
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = null;
            return true;
        }

        public void Apply()
        {
        }

        bool ReadSize(byte[] d)
        {
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            // JPEG: walk the segments to the frame header (SOF0..SOF15 but DHT, JPG, DAC).
            int i = 2;
            while (i + 9 < d.Length && d[i] == 0xFF)
            {
                byte marker = d[i + 1];
                int length = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (d[i + 5] << 8) | d[i + 6];
                    width = (d[i + 7] << 8) | d[i + 8];
                    return true;
                }
                i += 2 + length;
            }
            return true;
        }
    }
}
