/*
 * Serializable enum telling new users from old users, with NewUser as the default 0.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum UserType
{
    NewUser,
    OldUser
}
