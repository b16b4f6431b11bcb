/*
 * Contract for converting non-primitive objects to serialize, and parsed values into a requested
 * type.
 */
#pragma warning disable 0162

namespace SimpleJson
{
    using System;
    using System.CodeDom.Compiler;

    public interface IJsonSerializerStrategy
    {
        bool TrySerializeNonPrimitiveObject(object input, out object output);
        object DeserializeObject(object value, System.Type type);
    }
}
