/*
 * Thin extension methods over MiniJSON: three toJson overloads encode a Hashtable or a
 * string-keyed dictionary of strings or doubles, and two string extensions decode JSON and cast
 * the top-level result to a collection type. Each call goes straight to MiniJSON.jsonEncode or
 * jsonDecode and adds no handling of its own.
 */
using System.Collections;
using System.Collections.Generic;

namespace AmazonCommon
{
    public static class MiniJsonExtensions
    {
        /// <summary>
        /// adds extensions to allow MiniJSON users to do the ToJson() hack in a way that still lets compiler catch typos
        /// </summary>
        public static string toJson( this Hashtable obj )
        {
            return MiniJSON.jsonEncode( obj );
        }


        /// <summary>
        /// adds extensions to allow MiniJSON users to do the ToJson() hack in a way that still lets compiler catch typos
        /// </summary>
        public static string toJson( this Dictionary<string,string> obj )
        {
            return MiniJSON.jsonEncode( obj );
        }


        /// <summary>
        /// adds extensions to allow MiniJSON users to do the ToJson() hack in a way that still lets compiler catch typos
        /// </summary>
        public static string toJson( this Dictionary<string,double> obj )
        {
            return MiniJSON.jsonEncode( obj );
        }


        /// <summary>
        /// coerces an ArrayList from a json string. Note that using the fromJson() methods that take a generic T is preferred
        /// since the typing information is already there and will help deserialization. Also, if you know the type, the
        /// returned object will be typed.
        /// </summary>
        public static ArrayList arrayListFromJson( this string json )
        {
            // The as-cast gives null whenever the decoded top-level value is not an ArrayList, for
            // example when the text holds a JSON object, so callers must check for null instead of
            // expecting an exception.
            return MiniJSON.jsonDecode( json ) as ArrayList;
        }


        /// <summary>
        /// coerces a Hashtable from a json string. Note that using the fromJson() methods that take a generic T is preferred
        /// since the typing information is already there and will help deserialization. Also, if you know the type, the
        /// returned object will be typed.
        /// </summary>
        public static Hashtable hashtableFromJson( this string json )
        {
            // This is likewise null when the top-level value is not a Hashtable, such as a JSON
            // array, so each of these two decoders accepts only one shape.
            return MiniJSON.jsonDecode( json ) as Hashtable;
        }
    }
}
