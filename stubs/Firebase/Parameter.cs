// Stand-in for Firebase.Analytics.Parameter: a named event parameter (string or whole number).
namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public Parameter(string name, long value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
