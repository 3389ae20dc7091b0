// Stands in for the Silverlight runtime: builds an element tree from a component's embedded XAML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// An element whose type cannot be found throws InvalidOperationException here, where
    /// Silverlight fails the load with a XamlParseException.
    /// </summary>
    internal static class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] Namespaces = { "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media", "System.Windows.Media.Animation" };
        private static readonly string[] ContentProperties = { "Children", "KeyFrames", "Content" };

        /// <summary>Loads "/Assembly;component/Path.xaml" onto the component, which is the root element.</summary>
        public static void Load(object component, Uri resourceLocator)
        {
            string location = resourceLocator.OriginalString;
            string resource = location.Substring(location.IndexOf(";component/", StringComparison.Ordinal) + ";component/".Length);
            XElement root;
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(resource))
            {
                root = XDocument.Load(stream).Root;
            }
            Dictionary<string, object> scope = new Dictionary<string, object>();
            if (component is FrameworkElement) ((FrameworkElement)component).NameScope = scope;
            Fill(component, root, component, scope);
        }

        private static object Create(XElement element, object component, Dictionary<string, object> scope)
        {
            Type type = ResolveType(element.Name, component);
            if (type == null) throw new InvalidOperationException("Unknown XAML element " + element.Name);
            object created = Activator.CreateInstance(type);
            if (created is Storyboard) ((Storyboard)created).Owner = component as FrameworkElement;
            Fill(created, element, component, scope);
            return created;
        }

        private static void Fill(object target, XElement element, object component, Dictionary<string, object> scope)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == Xaml + "Name")
                {
                    scope[attribute.Value] = target;
                    if (target is FrameworkElement) ((FrameworkElement)target).Name = attribute.Value;
                }
                else if (attribute.Name.Namespace == XNamespace.None)
                {
                    SetMember(target, attribute.Name.LocalName, attribute.Value, component);
                }
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (!name.Contains('.'))
                {
                    AddContent(target, ContentProperties.Select(p => target.GetType().GetProperty(p)).First(p => p != null), Create(child, component, scope));
                    continue;
                }
                string propertyName = name.Substring(name.IndexOf('.') + 1);
                PropertyInfo property = target.GetType().GetProperty(propertyName);
                foreach (XElement value in child.Elements())
                {
                    // Resources entries are built and any x:Name they carry goes into the scope,
                    // but they are not added to any Resources collection, unlike Silverlight,
                    // which stores them in the element's ResourceDictionary.
                    if (propertyName == "Resources") Create(value, component, scope);
                    else if (property != null) AddContent(target, property, Create(value, component, scope));
                }
            }
        }

        private static void AddContent(object target, PropertyInfo property, object item)
        {
            IList list = property.PropertyType == typeof(object) ? null : property.GetValue(target) as IList;
            if (list != null) list.Add(item);
            else property.SetValue(target, item);
        }

        private static void SetMember(object target, string name, string value, object component)
        {
            int dot = name.IndexOf('.');
            if (dot >= 0)
            {
                Type owner = ResolveType(XName.Get(name.Substring(0, dot), Presentation), component);
                FieldInfo field = owner == null ? null : owner.GetField(name.Substring(dot + 1) + "Property", BindingFlags.Public | BindingFlags.Static);
                // An attached property the stub cannot resolve is dropped without error, and so is
                // an attribute naming no event or writable property; Silverlight's parser throws
                // XamlParseException for both.
                if (field == null) return;
                DependencyProperty property = (DependencyProperty)field.GetValue(null);
                ((DependencyObject)target).SetValue(property, Convert(value, property.PropertyType));
                return;
            }
            EventInfo eventInfo = target.GetType().GetEvent(name);
            if (eventInfo != null)
            {
                MethodInfo handler = component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, handler));
                return;
            }
            PropertyInfo info = target.GetType().GetProperty(name);
            if (info != null && info.CanWrite) info.SetValue(target, Convert(value, info.PropertyType));
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(string) || type == typeof(object)) return value;
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (plain.IsEnum) return Enum.Parse(plain, value);
            if (plain == typeof(TimeSpan)) return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
            if (plain == typeof(Uri)) return new Uri(value, UriKind.RelativeOrAbsolute);
            return System.Convert.ChangeType(value, plain, CultureInfo.InvariantCulture);
        }

        /// <summary>The default xmlns holds Silverlight's namespaces; a clr-namespace prefix names a namespace of the program.</summary>
        private static Type ResolveType(XName name, object component)
        {
            IEnumerable<string> candidates;
            IEnumerable<Assembly> assemblies;
            if (name.NamespaceName == Presentation)
            {
                candidates = Namespaces.Select(n => n + "." + name.LocalName);
                assemblies = new[] { typeof(XamlLoader).Assembly };
            }
            else if (name.NamespaceName.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                candidates = new[] { name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0] + "." + name.LocalName };
                assemblies = new[] { component.GetType().Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies());
            }
            else
            {
                return null;
            }
            return assemblies.SelectMany(a => candidates.Select(c => a.GetType(c))).FirstOrDefault(t => t != null && t.IsPublic);
        }
    }
}
