// Stand-in for Xamarin.Forms' resources, styles, templates, triggers, behaviors and OnPlatform (no registry serves
// Xamarin.Forms): keyed resources with merged dictionaries, style setters under local values, data triggers that set and
// restore, templates that build their content on each call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) => Name = name;

        public string Name { get; }
    }

    public class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

        public object this[string key]
        {
            get => TryGetValue(key, out var value) ? value : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            set => values[key] = value;
        }

        public void Add(string key, object value) => values.Add(key, value);

        public bool TryGetValue(string key, out object value)
        {
            if (values.TryGetValue(key, out value))
            {
                return true;
            }

            foreach (var merged in MergedDictionaries.Reverse())
            {
                if (merged.TryGetValue(key, out value))
                {
                    return true;
                }
            }

            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class Setter
    {
        private readonly Dictionary<BindableObject, object> originals = new Dictionary<BindableObject, object>();

        public BindableProperty Property { get; set; }

        public object Value { get; set; }

        internal void ApplyOver(BindableObject target)
        {
            originals[target] = target.GetValue(Property);
            target.SetValueCore(Property, Value, BindableObject.ValueSource.Trigger);
        }

        internal void Restore(BindableObject target)
        {
            if (originals.TryGetValue(target, out var original))
            {
                originals.Remove(target);
                target.SetValueCore(Property, original, BindableObject.ValueSource.Trigger);
            }
        }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Style(Type targetType) => TargetType = targetType;

        public Type TargetType { get; }

        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void Apply(BindableObject target)
        {
            if (!TargetType.IsInstanceOfType(target))
            {
                throw new InvalidOperationException($"Style TargetType {TargetType.FullName} is not compatible with element target type {target.GetType().FullName}");
            }

            foreach (var setter in Setters)
            {
                target.ApplyStyleValue(setter.Property, setter.Value);
            }
        }

        internal void UnApply(BindableObject target)
        {
            foreach (var setter in Setters)
            {
                target.ClearStyleValue(setter.Property);
            }
        }
    }

    public class ElementTemplate
    {
        private readonly Func<object> loadTemplate;

        internal ElementTemplate(Func<object> loadTemplate) => this.loadTemplate = loadTemplate;

        public object CreateContent() => loadTemplate();
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate)
        {
        }

        public DataTemplate(Type type) : base(() => Activator.CreateInstance(type))
        {
        }

        protected DataTemplate() : base(() => throw new NotSupportedException("A DataTemplateSelector makes no content: select a template first."))
        {
        }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        /// <summary>
        /// Whatever OnSelectTemplate returns is passed on, even another selector; Xamarin.Forms
        /// throws NotSupportedException when the chosen template is itself a DataTemplateSelector.
        /// </summary>
        public DataTemplate SelectTemplate(object item, BindableObject container) => OnSelectTemplate(item, container);

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public class ControlTemplate : ElementTemplate
    {
        [ThreadStatic]
        private static Element templatedParent;

        public ControlTemplate(Func<object> loadTemplate) : base(loadTemplate)
        {
        }

        /// <summary>The element whose template content is being made on this thread, if any.</summary>
        internal static Element TemplatedParent => templatedParent;

        internal object CreateContent(Element parent)
        {
            var outer = templatedParent;
            templatedParent = parent;
            try
            {
                return CreateContent();
            }
            finally
            {
                templatedParent = outer;
            }
        }
    }

    public abstract class TriggerBase : BindableObject
    {
        protected TriggerBase(Type targetType) => TargetType = targetType;

        public Type TargetType { get; }

        public IList<Setter> Setters { get; } = new List<Setter>();

        internal abstract void AttachTo(BindableObject bindable);

        internal abstract void DetachFrom(BindableObject bindable);
    }

    /// <summary>Applies its setters while the bound value equals Value, and restores the former values after.</summary>
    [ContentProperty(nameof(Setters))]
    public sealed class DataTrigger : TriggerBase
    {
        private readonly Dictionary<BindableObject, BindableProperty> watchers = new Dictionary<BindableObject, BindableProperty>();

        public DataTrigger(Type targetType) : base(targetType)
        {
        }

        public BindingBase Binding { get; set; }

        public object Value { get; set; }

        internal override void AttachTo(BindableObject bindable)
        {
            var active = false;
            var watcher = BindableProperty.CreateAttached("DataTriggerValue", typeof(object), typeof(DataTrigger), null,
                propertyChanged: (target, oldValue, newValue) =>
                {
                    var matches = newValue != null && TypeConversion.TryConvert(Value, newValue.GetType(), out var expected) && Equals(expected, newValue);
                    if (matches != active)
                    {
                        active = matches;
                        foreach (var setter in Setters)
                        {
                            if (matches)
                            {
                                setter.ApplyOver(target);
                            }
                            else
                            {
                                setter.Restore(target);
                            }
                        }
                    }
                });
            watchers[bindable] = watcher;
            bindable.SetBinding(watcher, Binding);
        }

        internal override void DetachFrom(BindableObject bindable)
        {
            bindable.RemoveBinding(watchers[bindable]);
            foreach (var setter in Setters)
            {
                setter.Restore(bindable);
            }

            watchers.Remove(bindable);
        }
    }

    public abstract class Behavior : BindableObject
    {
        internal void AttachTo(BindableObject bindable) => OnAttachedTo(bindable);

        internal void DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);

        protected virtual void OnAttachedTo(BindableObject bindable)
        {
        }

        protected virtual void OnDetachingFrom(BindableObject bindable)
        {
        }
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        /// <summary>
        /// A bindable of another type fails this cast with InvalidCastException, whereas
        /// Xamarin.Forms checks AssociatedType first and throws InvalidOperationException.
        /// </summary>
        protected override void OnAttachedTo(BindableObject bindable) => OnAttachedTo((T)bindable);

        protected override void OnDetachingFrom(BindableObject bindable) => OnDetachingFrom((T)bindable);

        protected virtual void OnAttachedTo(T bindable)
        {
        }

        protected virtual void OnDetachingFrom(T bindable)
        {
        }
    }

    /// <summary>The legacy per-platform values; the stand-in platform is Android.</summary>
    public class OnPlatform<T>
    {
        public T Android { get; set; }

        public T iOS { get; set; }

        public T WinPhone { get; set; }

        public static implicit operator T(OnPlatform<T> onPlatform) => Device.RuntimePlatform == Device.iOS ? onPlatform.iOS : onPlatform.Android;
    }

    public abstract class Effect
    {
        internal Effect()
        {
        }
    }

    public class RoutingEffect : Effect
    {
        protected RoutingEffect(string effectId) => EffectId = effectId;

        internal string EffectId { get; }
    }
}
