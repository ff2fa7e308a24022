using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace CalsarixPreStart
{
    namespace My.Resources
    {
        [HideModuleName()]
        [DebuggerNonUserCode()]
        [StandardModule()]
        [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
        internal sealed class Resources
        {
            private static System.Resources.ResourceManager resourceMan;
            private static System.Globalization.CultureInfo resourceCulture;

            [EditorBrowsable(EditorBrowsableState.Advanced)]
            internal static System.Resources.ResourceManager ResourceManager
            {
                get
                {
                    if (object.ReferenceEquals(resourceMan, null))
                    {
                        System.Resources.ResourceManager temp = new System.Resources.ResourceManager("CalsarixPreStart.Resources", typeof(Resources).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }

            [EditorBrowsable(EditorBrowsableState.Advanced)]
            internal static System.Globalization.CultureInfo Culture
            {
                get
                {
                    return resourceCulture;
                }
                set
                {
                    resourceCulture = value;
                }
            }
        }
    }
}
