/*
 * Creates each BaseState type once through its public parameterless constructor, then returns that
 * same cached instance on every later call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;


public static class StateFactory
{
    static Dictionary<Type, BaseState> statePoll = new Dictionary<Type, BaseState>();
    public static BaseState Create(Type type)
    {
        if (statePoll.ContainsKey(type))
        {
            return statePoll[type];
        }
        // A type with no public parameterless constructor leaves con null, so Invoke throws. A
        // type that is not a BaseState is cached as null.
        ConstructorInfo con = type.GetConstructor(new Type[] { });
        object obj = con.Invoke(null);
        statePoll.Add(type, obj as BaseState);

        return statePoll[type];
    }
}
