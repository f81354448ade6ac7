// Stand-in for QFramework's code-generation attributes (ClassName, Group, Label): markers only.
using System;

namespace QFramework
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ClassNameAttribute : Attribute { public ClassNameAttribute(string name) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class GroupAttribute : Attribute { public GroupAttribute(string name) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class LabelAttribute : Attribute { public LabelAttribute(string label) { } }
}
