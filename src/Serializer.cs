/*
 * Each call builds an XmlSerializer for the object's runtime type or for T and works on an
 * in-memory string; a null obj throws at GetType.
 */
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Turns the save data into XML text and back.
/// </summary>
public static class Serializer
{
    public static string SerializeObject(object obj)
    {
        using (StringWriter writer = new StringWriter())
        {
            new XmlSerializer(obj.GetType()).Serialize(writer, obj);
            return writer.ToString();
        }
    }

    public static T DeserializeObject<T>(string text)
    {
        using (StringReader reader = new StringReader(text))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
