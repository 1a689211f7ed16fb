// Stand-in for AdvancedInspector: the inspector attributes the game puts on its fields (editor metadata only).
using System;

namespace AdvancedInspector
{
    public enum HelpType { None, Warning }

    public enum HelpPosition { Before, Left }

    [AttributeUsage(AttributeTargets.All)]
    public class InspectAttribute : Attribute
    {
        public string MethodName;
        public bool Condition = true;
        public int Priority;

        public InspectAttribute() { }

        public InspectAttribute(string methodName) { MethodName = methodName; }

        public InspectAttribute(string methodName, bool condition)
        {
            MethodName = methodName;
            Condition = condition;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class GroupAttribute : Attribute
    {
        public readonly string Name;
        public GroupAttribute(string name) { Name = name; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class TabAttribute : Attribute
    {
        public readonly object Tab;
        public TabAttribute(object tab) { Tab = tab; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class RangeValueAttribute : Attribute
    {
        public readonly float Min;
        public readonly float Max;
        public RangeValueAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ExpandableAttribute : Attribute
    {
        public readonly bool Expandable;
        public ExpandableAttribute(bool expandable) { Expandable = expandable; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class DisplayAsParentAttribute : Attribute
    {
        public readonly bool AllowExpand;
        public DisplayAsParentAttribute() : this(true) { }
        public DisplayAsParentAttribute(bool allowExpand) { AllowExpand = allowExpand; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class HelpAttribute : Attribute
    {
        public readonly HelpType Type;
        public readonly HelpPosition Position;
        public readonly string Message;
        public HelpAttribute(HelpType type, HelpPosition position, string message)
        {
            Type = type;
            Position = position;
            Message = message;
        }
    }
}
