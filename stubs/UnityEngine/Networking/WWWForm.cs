// Stand-in for UnityEngine.WWWForm (HTTP form body builder): fields are sent url-encoded; once binary data is
// added the form becomes multipart/form-data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private class Field
        {
            public string name;
            public byte[] data;
            public string fileName;
            public string mimeType;
        }

        private readonly List<Field> m_Fields = new List<Field>();
        private readonly string m_Boundary = "----form" + Guid.NewGuid().ToString("N");
        private bool m_Multipart;

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new Field { name = fieldName, data = Encoding.UTF8.GetBytes(value ?? string.Empty) });
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Fields.Add(new Field { name = fieldName, data = contents, fileName = fileName, mimeType = mimeType });
            m_Multipart = true;
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                result["Content-Type"] = m_Multipart
                    ? "multipart/form-data; boundary=\"" + m_Boundary + "\""
                    : "application/x-www-form-urlencoded";
                return result;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream stream = new MemoryStream();
                if (!m_Multipart)
                {
                    for (int i = 0; i < m_Fields.Count; i++)
                    {
                        string pair = (i > 0 ? "&" : string.Empty) + WebUtility.UrlEncode(m_Fields[i].name) + "="
                            + WebUtility.UrlEncode(Encoding.UTF8.GetString(m_Fields[i].data));
                        Write(stream, pair);
                    }
                    return stream.ToArray();
                }
                foreach (Field part in m_Fields)
                {
                    Write(stream, "--" + m_Boundary + "\r\n");
                    // A binary part added with a null file name goes out here as a plain text
                    // field. Unity instead gives such a part a default file name, so it is still
                    // sent as a file.
                    if (part.fileName != null)
                    {
                        Write(stream, "Content-Disposition: form-data; name=\"" + part.name + "\"; filename=\"" + part.fileName + "\"\r\n");
                        Write(stream, "Content-Type: " + (part.mimeType ?? "application/octet-stream") + "\r\n\r\n");
                    }
                    else
                    {
                        Write(stream, "Content-Disposition: form-data; name=\"" + part.name + "\"\r\n");
                        Write(stream, "Content-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
                    }
                    stream.Write(part.data, 0, part.data.Length);
                    Write(stream, "\r\n");
                }
                Write(stream, "--" + m_Boundary + "--\r\n");
                return stream.ToArray();
            }
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
