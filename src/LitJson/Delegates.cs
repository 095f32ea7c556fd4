/*
 * Delegates that create IJsonWrapper instances, convert input to values, or write objects through
 * a JsonWriter.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory();

    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    internal delegate object ImporterFunc(object input);

    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate void ExporterFunc(object obj, JsonWriter writer);
}
