using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace CalsarixPreStart.My
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerNonUserCode()]
    internal sealed partial class InternalXmlHelper
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private InternalXmlHelper()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string get_Value(IEnumerable<XElement> source)
        {
            
            foreach (XElement item in source)
                return item.Value;
            return null;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void set_Value(IEnumerable<XElement> source, string value)
        {
            
            foreach (XElement item in source)
            {
                item.Value = value;
                break;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string get_AttributeValue(IEnumerable<XElement> source, XName name)
        {
            
            foreach (XElement item in source)
                return (string)item.Attribute(name);
            return null;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void set_AttributeValue(IEnumerable<XElement> source, XName name, string value)
        {
            
            foreach (XElement item in source)
            {
                item.SetAttributeValue(name, value);
                break;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string get_AttributeValue(XElement source, XName name)
        {
            return (string)source.Attribute(name);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void set_AttributeValue(XElement source, XName name, string value)
        {
            source.SetAttributeValue(name, value);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static XAttribute CreateAttribute(XName name, object value)
        {
            if (value == null)
            {
                return default(XAttribute);
            }
            else
            {
                return new XAttribute(name, RuntimeHelpers.GetObjectValue(value));
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static XAttribute CreateNamespaceAttribute(XName name, XNamespace ns)
        {
            XAttribute nsAttribute = new XAttribute(name, ns.NamespaceName);
            nsAttribute.AddAnnotation(ns);
            return nsAttribute;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static object RemoveNamespaceAttributes(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes, object obj)
        {
            if (obj != null)
            {
                XElement objAsXElement = obj as XElement;
                if (objAsXElement != null)
                    return RemoveNamespaceAttributes(inScopePrefixes, inScopeNs, attributes, objAsXElement);
                System.Collections.IEnumerable objAsEnumerable = obj as System.Collections.IEnumerable;
                if (objAsEnumerable != null)
                    return RemoveNamespaceAttributes(inScopePrefixes, inScopeNs, attributes, objAsEnumerable);
            }
            return obj;
        }

        [DebuggerNonUserCode(), EditorBrowsable(EditorBrowsableState.Never)]
        sealed class RemoveNamespaceAttributesClosure
        {
            private readonly string[] m_inScopePrefixes;
            private readonly XNamespace[] m_inScopeNs;
            private readonly List<XAttribute> m_attributes;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal RemoveNamespaceAttributesClosure(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes)
            {
                m_inScopePrefixes = inScopePrefixes;
                m_inScopeNs = inScopeNs;
                m_attributes = attributes;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal XElement ProcessXElement(XElement elem)
            {
                return RemoveNamespaceAttributes(m_inScopePrefixes, m_inScopeNs, m_attributes, elem);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal object ProcessObject(object obj)
            {
                XElement objAsXElement = obj as XElement;
                if (objAsXElement != null)
                    return RemoveNamespaceAttributes(m_inScopePrefixes, m_inScopeNs, m_attributes, objAsXElement);
                else
                    return obj;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static XElement RemoveNamespaceAttributes(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes, XElement e)
        {
            // Remove xmlns:p="..." attributes that are redundant because of they are
            // declared in the parent element.
            
            // As we process the element, we inspect all the XML namespace ("xmlns:p=...")
            // attributes. Any that are redundant are added to the attribute list
            // and removed from the element.
            if (e != null)
            {
                XAttribute next;
                for (XAttribute attr = e.FirstAttribute; attr != null; attr = next)
                {
                    next = attr.NextAttribute;
                    if (attr.IsNamespaceDeclaration)
                    {
                        XNamespace ns = attr.Annotation<XNamespace>();
                        string lName = attr.Name.LocalName;
                        if (ns != null)
                        {
                            if (inScopePrefixes != null &&
                                inScopeNs != null)
                            {
                                int lenInScopePrefixes = inScopePrefixes.Length - 1;
                                for (int i = 0; i <= lenInScopePrefixes; i++)
                                {
                                    string prefix = inScopePrefixes[i];
                                    XNamespace inScopeNsLocal = inScopeNs[i];
                                    if (lName.Equals(prefix))
                                    {
                                        if (ns == inScopeNsLocal)
                                            attr.Remove();
                                        // If the prefix is reused at this element
                                        // but bound to a different namespace, then 
                                        // hide the redundant declaration from the rest
                                        // of the processing.
                                        attr = null;
                                        break;
                                    }
                                }
                            }
                            // Only continue checking if we haven't decided something
                            if (attr != null)
                            {
                                // Look for a duplicate declaration earlier on the current element
                                if (attributes != null)
                                {
                                    int lenAttributes = attributes.Count - 1;
                                    for (int i = 0; i <= lenAttributes; i++)
                                    {
                                        XAttribute earlierAttr = attributes[i];
                                        string name = earlierAttr.Name.LocalName;
                                        XNamespace otherNs = earlierAttr.Annotation<XNamespace>();
                                        if (otherNs != null)
                                        {
                                            if (lName.Equals(name))
                                            {
                                                if (ns == otherNs)
                                                    attr.Remove();
                                                attr = null;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            if (attr != null)
                            {
                                attr.Remove();
                                attributes.Add(attr);
                            }
                        }
                    }
                }
            }
            return e;
        }
    }
}
