// Stands in for Java.Lang (Mono.Android): Object, String, ICharSequence, Class.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        /// <summary>
        /// This is empty here; in Mono.Android, Dispose releases the object's reference to its Java
        /// peer.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public interface ICharSequence
    {
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString() => value;
    }

    public sealed class Class : Object
    {
        public Class(System.Type type)
        {
            Type = type;
        }

        public System.Type Type { get; }

        public string Name => Type.FullName;
    }
}
