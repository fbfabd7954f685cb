// Stand-in for the vendor framework WelmeLio.Core (not available): a bool value for view bindings.
namespace WelmeLio.Core.MVVM.Helper
{
    public class InvertableBool
    {
        private readonly bool _value;

        public InvertableBool(bool value)
        {
            _value = value;
        }

        public static implicit operator InvertableBool(bool value) => new InvertableBool(value);

        public static implicit operator bool(InvertableBool value) => value != null && value._value;

        public override string ToString() => _value.ToString();
    }
}
