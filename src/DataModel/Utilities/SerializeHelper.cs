/*
 * Writes an object to an XML file and reads one back with XmlSerializer, both built for the type
 * argument T. Reading goes through an XmlReader that rejects DTDs and has no resolver, so no
 * external entities are fetched.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DataModel.Utilities {
    /// <summary>
    /// 序列化辅助类
    /// </summary>
    public class SerializeHelper {
        /// <summary>
        /// 将一个对象序列化为XML文件
        /// </summary>
        /// <param name="obj">要序列化的对象</param>
        /// <param name="filename">目标文件路径</param>
        public static void SerializeToXml<T>(object obj, string filename) {
            // FileMode.Create overwrites an existing file or creates a new one.
            FileStream sw = new FileStream(filename, FileMode.Create);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            xmlSerializer.Serialize(sw, obj);
            sw.Close();
        }

        /// <summary>
        /// 将一个XML文件反序列化为一个对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="xml">XML文件路径</param>
        /// <returns>反序列化得到的对象</returns>
        public static T DeserializeFromXml<T>(string xml) {
            T t;
            var xmlSerializer = new XmlSerializer(typeof (T));
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (StreamReader tr = new StreamReader(xml))
            using (XmlReader reader = XmlReader.Create(tr, settings)) {
                // If the root element does not match what the serializer for T expects,
                // Deserialize throws InvalidOperationException.
                t = (T) xmlSerializer.Deserialize(reader);
            }
            return t;
        }
    }
}
