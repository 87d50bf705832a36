// Stand-in for Xamarin.Forms' bindable objects and properties (no registry serves Xamarin.Forms): values with
// defaults, coercion, validation and change callbacks, style/trigger/binding precedence and the inherited binding context.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime,
    }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);

        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

        public delegate object CoerceValueDelegate(BindableObject bindable, object value);

        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        private BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode)
        {
            PropertyName = propertyName;
            ReturnType = returnType;
            DeclaringType = declaringType;
            DefaultValue = defaultValue == null && returnType.IsValueType ? Activator.CreateInstance(returnType) : defaultValue;
            DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode;
        }

        public string PropertyName { get; }

        public Type ReturnType { get; }

        public Type DeclaringType { get; }

        public object DefaultValue { get; }

        public BindingMode DefaultBindingMode { get; }

        internal ValidateValueDelegate ValidateValue { get; private set; }

        internal BindingPropertyChangedDelegate PropertyChanged { get; private set; }

        internal BindingPropertyChangingDelegate PropertyChanging { get; private set; }

        internal CoerceValueDelegate CoerceValue { get; private set; }

        internal CreateDefaultValueDelegate DefaultValueCreator { get; private set; }

        /// <summary>
        /// Nothing is checked here: Xamarin.Forms throws ArgumentException when the default value
        /// does not match the return type or fails validateValue, and ArgumentNullException for a
        /// null name or type.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode)
            {
                ValidateValue = validateValue,
                PropertyChanged = propertyChanged,
                PropertyChanging = propertyChanging,
                CoerceValue = coerceValue,
                DefaultValueCreator = defaultValueCreator,
            };
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged,
                propertyChanging, coerceValue, defaultValueCreator);
        }

        public override string ToString() => DeclaringType.Name + "." + PropertyName;
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object),
            typeof(BindableObject), null, BindingMode.OneWay, null, (bindable, o, n) => bindable.OnBindingContextPropertyChanged());

        private readonly Dictionary<BindableProperty, Slot> slots = new Dictionary<BindableProperty, Slot>();
        private object inheritedContext;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler BindingContextChanged;

        internal enum ValueSource
        {
            Local,
            Binding,
            Style,
            Trigger,
        }

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var slot) && slot.IsSet)
            {
                return slot.Value;
            }

            if (property == BindingContextProperty)
            {
                return inheritedContext;
            }

            if (property.DefaultValueCreator != null)
            {
                var created = property.DefaultValueCreator(this);
                GetSlot(property).SetTo(created, true);
                return created;
            }

            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            SetValueCore(property, value, ValueSource.Local);
        }

        public void ClearValue(BindableProperty property)
        {
            if (!slots.TryGetValue(property, out var slot) || !slot.IsSet)
            {
                return;
            }

            var old = slot.Value;
            slot.IsSet = false;
            // Change notice is raised here even when the cleared value equals the value left, and
            // the propertyChanging callback is not run; Xamarin.Forms runs that callback and
            // notifies only when the value differs.
            Changed(property, old, GetValue(property));
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (binding == null)
            {
                throw new ArgumentNullException(nameof(binding));
            }

            var slot = GetSlot(targetProperty);
            slot.Binding?.Unapply();
            slot.Binding = new BindingExpression((Binding)binding, this, targetProperty);
            slot.Binding.Apply(targetProperty == BindingContextProperty ? inheritedContext : BindingContext);
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var slot) && slot.Binding != null)
            {
                slot.Binding.Unapply();
                slot.Binding = null;
            }
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable.slots.TryGetValue(BindingContextProperty, out var slot))
            {
                if (slot.Binding != null)
                {
                    bindable.inheritedContext = value;
                    slot.Binding.Apply(value);
                    return;
                }

                if (slot.IsSet)
                {
                    return;
                }
            }

            if (ReferenceEquals(bindable.inheritedContext, value))
            {
                return;
            }

            bindable.inheritedContext = value;
            bindable.OnPropertyChanged(nameof(BindingContext));
            bindable.OnBindingContextPropertyChanged();
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal bool SetValueCore(BindableProperty property, object value, ValueSource source)
        {
            var slot = GetSlot(property);
            if (source == ValueSource.Style && slot.IsSet && !slot.Weak || source == ValueSource.Style && slot.Binding != null)
            {
                return false;
            }

            if (!TypeConversion.TryConvert(value, property.ReturnType, out var converted))
            {
                if (source == ValueSource.Binding)
                {
                    return false;
                }

                throw new ArgumentException($"Value '{value}' is not of type {property.ReturnType} for {property}", nameof(value));
            }

            if (property.ValidateValue != null && !property.ValidateValue(this, converted))
            {
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            }

            if (property.CoerceValue != null)
            {
                converted = property.CoerceValue(this, converted);
            }

            var old = GetValue(property);
            var same = Equals(old, converted) && (property != BindingContextProperty || ReferenceEquals(old, converted));
            if (!same)
            {
                property.PropertyChanging?.Invoke(this, old, converted);
            }

            slot.SetTo(converted, source == ValueSource.Style);
            if (same)
            {
                return false;
            }

            if (source != ValueSource.Binding)
            {
                slot.Binding?.PushToSource(converted);
            }

            Changed(property, old, converted);
            return true;
        }

        internal void ApplyStyleValue(BindableProperty property, object value) => SetValueCore(property, value, ValueSource.Style);

        internal void ClearStyleValue(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var slot) && slot.Weak)
            {
                ClearValue(property);
            }
        }

        private void Changed(BindableProperty property, object old, object value)
        {
            OnPropertyChanged(property.PropertyName);
            property.PropertyChanged?.Invoke(this, old, value);
        }

        private void OnBindingContextPropertyChanged()
        {
            var context = BindingContext;
            foreach (var pair in new List<KeyValuePair<BindableProperty, Slot>>(slots))
            {
                if (pair.Key != BindingContextProperty)
                {
                    pair.Value.Binding?.Apply(context);
                }
            }

            OnBindingContextChanged();
        }

        private Slot GetSlot(BindableProperty property)
        {
            if (!slots.TryGetValue(property, out var slot))
            {
                slots[property] = slot = new Slot();
            }

            return slot;
        }

        private sealed class Slot
        {
            public object Value;
            public bool IsSet;
            public bool Weak; // a default or style value: local values and bindings win
            public BindingExpression Binding;

            public void SetTo(object value, bool fromStyle)
            {
                Value = value;
                IsSet = true;
                Weak = fromStyle;
            }
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path,
            BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
        {
            self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
        }
    }
}
