// Stand-in for Xamarin.Forms' bindings (no registry serves Xamarin.Forms): a binding follows a dotted path from the
// binding context (or Source), listens to INotifyPropertyChanged on every step, converts, and writes back when TwoWay.
// View models raise changes from any thread (there is no UI thread): the list of sources listened to is kept under a lock.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// BindingBase here has only Mode and StringFormat. Xamarin.Forms' FallbackValue and
    /// TargetNullValue are not in this stub, so a path that cannot be resolved leaves the target
    /// with the property's default value.
    /// </summary>
    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }

        public string StringFormat { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
            string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public object Source { get; set; }
    }

    internal sealed class BindingExpression
    {
        private readonly Binding binding;
        private readonly BindableObject target;
        private readonly BindableProperty property;
        private readonly string[] parts;
        private readonly List<INotifyPropertyChanged> listened = new List<INotifyPropertyChanged>();
        private object context;
        private bool applying;

        public BindingExpression(Binding binding, BindableObject target, BindableProperty property)
        {
            this.binding = binding;
            this.target = target;
            this.property = property;
            var path = (binding.Path ?? ".").Trim();
            parts = path == "." || path.Length == 0 ? new string[0] : path.Split('.');
        }

        private BindingMode Mode => binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;

        public void Apply(object bindingContext)
        {
            Unapply();
            context = bindingContext;
            var source = binding.Source ?? context;
            if (Mode == BindingMode.OneWayToSource)
            {
                PushToSource(target.GetValue(property));
                return;
            }

            object value = property.DefaultValue;
            if (source != null && TryResolve(source, parts.Length, Mode != BindingMode.OneTime, out var resolved))
            {
                value = resolved;
                if (binding.Converter != null)
                {
                    value = binding.Converter.Convert(value, property.ReturnType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
                }

                if (binding.StringFormat != null)
                {
                    value = string.Format(CultureInfo.CurrentUICulture, binding.StringFormat, value);
                }
            }

            applying = true;
            try
            {
                target.SetValueCore(property, value, BindableObject.ValueSource.Binding);
            }
            finally
            {
                applying = false;
            }
        }

        public void Unapply()
        {
            INotifyPropertyChanged[] sources;
            lock (listened)
            {
                sources = listened.ToArray();
                listened.Clear();
            }

            foreach (var source in sources)
            {
                source.PropertyChanged -= OnSourceChanged;
            }
        }

        public void PushToSource(object value)
        {
            var mode = Mode;
            var source = binding.Source ?? context;
            if (applying || (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource) || parts.Length == 0 || source == null
                || !TryResolve(source, parts.Length - 1, false, out var owner) || owner == null)
            {
                return;
            }

            var member = FindProperty(owner.GetType(), parts[parts.Length - 1]);
            if (member == null || !member.CanWrite)
            {
                return;
            }

            if (binding.Converter != null)
            {
                value = binding.Converter.ConvertBack(value, member.PropertyType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            }

            if (TypeConversion.TryConvert(value, member.PropertyType, out var converted))
            {
                member.SetValue(owner, converted);
            }
        }

        private bool TryResolve(object source, int count, bool listen, out object value)
        {
            value = source;
            for (var i = 0; i < count; i++)
            {
                if (listen && value is INotifyPropertyChanged notifying)
                {
                    notifying.PropertyChanged += OnSourceChanged;
                    lock (listened)
                    {
                        listened.Add(notifying);
                    }
                }

                var member = FindProperty(value.GetType(), parts[i]);
                if (member == null)
                {
                    return false;
                }

                value = member.GetValue(value);
                if (value == null && i < count - 1)
                {
                    return false;
                }
            }

            return true;
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            int index;
            lock (listened)
            {
                index = listened.IndexOf((INotifyPropertyChanged)sender);
            }

            if (index >= 0 && index < parts.Length && (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == parts[index]))
            {
                Device.BeginInvokeOnMainThread(() => Apply(context));
            }
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            // Only public, non-indexed instance properties are found. An indexer step such as
            // Items[0], which Xamarin.Forms binding paths accept, matches nothing here, so the
            // path counts as unresolved.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
        }
    }
}
