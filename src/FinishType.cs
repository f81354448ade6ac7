/*
 * Serializable enum of two task finish modes, where Auto is the default value 0.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum FinishType
{
    Auto,   //接受任务后立即完成
    Condition,  //满足某个条件完成
}
