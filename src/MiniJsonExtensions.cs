/*
 * Extension methods that pass Hashtable and Dictionary encoding, and string decoding, to MiniJSON.
 */
using System.Collections;
using System.Collections.Generic;

public static class MiniJsonExtensions
{
	public static string toJson( this Hashtable obj )
	{
		return MiniJSON.jsonEncode( obj );
	}
	
	
	public static string toJson( this Dictionary<string,object> obj )
	{
		return MiniJSON.jsonEncode( obj );
	}
	
	
	public static ArrayList arrayListFromJson( this string json )
	{
        // The as cast returns null when the decoded root is not an ArrayList.
        return MiniJSON.jsonDecode( json ) as ArrayList;
	}
	
	
	public static Hashtable hashtableFromJson( this string json )
	{
        return MiniJSON.jsonDecode( json ) as Hashtable;
    }

}
