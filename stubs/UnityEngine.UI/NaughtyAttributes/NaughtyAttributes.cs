// Stand-in for the NaughtyAttributes inspector attributes (inspector only: no behaviour).
using System;

namespace NaughtyAttributes
{
    public enum EInfoBoxType { Normal, Warning }
    public enum EButtonEnableMode { Always }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class ReadOnlyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class EnumFlagsAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class ReorderableListAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class ShowIfAttribute : Attribute { public ShowIfAttribute(string condition) { } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class InfoBoxAttribute : Attribute { public InfoBoxAttribute(string text, EInfoBoxType type = EInfoBoxType.Normal) { } }
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute { public ButtonAttribute(string text = null, EButtonEnableMode enabledMode = EButtonEnableMode.Always) { } }
}
