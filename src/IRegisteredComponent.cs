/*
 * Interface whose implementers return a Type described as their registered base class.
 */
using System;

public interface IRegisteredComponent
{
    Type GetRegisteredComponentBaseClassType();
}
