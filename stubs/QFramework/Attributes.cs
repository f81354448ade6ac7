// Stand-in for QFramework's code-generation attributes (ClassName, Group, Label): markers only.
using System;

namespace QFramework
{
    public class ClassNameAttribute : Attribute { public ClassNameAttribute(string name) { } }
    public class GroupAttribute : Attribute { public GroupAttribute(string name) { } }
    public class LabelAttribute : Attribute { public LabelAttribute(string label) { } }
}
