using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace SyroVia._Generator
{
    public class Serializer
    {

        /// <summary>
        /// Deserialize a XML string an object
        /// </summary>
        /// <param name="input">string containging XML</param>
        /// <returns></returns>
        public T Deserialize<T>(string input) where T : class
        {
            // The serializer is built for the requested type, so the XML root element must match
            // how T is mapped.
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(T));

            using (StringReader sr = new StringReader(input))
            {
                return (T)ser.Deserialize(sr);
            }
        }


        /// <summary>
        /// Serialize a object in a XML string
        /// </summary>
        /// <param name="ObjectToSerialize"></param>
        /// <returns></returns>
        public string Serialize<T>(T ObjectToSerialize)
        {
            // Uses the runtime type rather than T, so a derived object writes its own members; a
            // null argument throws here.
            XmlSerializer xmlSerializer = new XmlSerializer(ObjectToSerialize.GetType());

            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, ObjectToSerialize);
                return textWriter.ToString();
            }
        }

    }
}
