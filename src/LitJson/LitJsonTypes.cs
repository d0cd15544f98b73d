/*
 * Declares helper types shared by the LitJson code: a Condition enum, exporter and importer
 * delegate shapes in untyped internal and generic public forms, a factory for IJsonWrapper
 * instances, and a record of one reflected member.
 */
using System;
using System.Reflection;


namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }


    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public   delegate void ExporterFunc<T> (T obj, JsonWriter writer);

    internal delegate object ImporterFunc (object input);
    public   delegate TValue ImporterFunc<TJson, TValue> (TJson input);

    public delegate IJsonWrapper WrapperFactory ();


    /// <summary>
    /// IsField tells whether Info describes a field or a property, and Type holds that member's
    /// type.
    /// </summary>
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }
}
