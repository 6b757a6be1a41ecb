/*
 * Converts objects to JSON text and back using DataContractJsonSerializer over a MemoryStream,
 * with UTF-8 on both sides. Both methods catch every exception and return null, so a null object,
 * a null string or a type the serializer rejects all yield null instead of throwing.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Algo.API
{
    /// <summary>
    /// Json 解析类
    /// </summary>
    public class JsonTool
    {
        /// <summary>
        /// 将对象转换为json字符串
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ObjectToJson(object obj)
        {
            try
            {
                DataContractJsonSerializer json = new DataContractJsonSerializer(obj.GetType());
                MemoryStream stream = new MemoryStream();
                json.WriteObject(stream, obj);
                byte[] dataBytes = new byte[stream.Length];
                // WriteObject leaves the stream position at the end, so it is reset to 0 before
                // the written bytes are copied out.
                stream.Position = 0;
                stream.Read(dataBytes, 0, (int)stream.Length);
                return Encoding.UTF8.GetString(dataBytes);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 将json字符串转换为对象
        /// </summary>
        /// <param name="jsonString"></param>
        /// <param name="objType"></param>
        /// <returns></returns>
        public static object JsonToObject(string jsonString, Type objType)
        {
            try
            {
                DataContractJsonSerializer json = new DataContractJsonSerializer(objType);
                MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
                // The result is typed object, so callers cast it to objType themselves.
                return json.ReadObject(stream);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
