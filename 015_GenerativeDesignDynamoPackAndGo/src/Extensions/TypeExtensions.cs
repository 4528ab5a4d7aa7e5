using System;

namespace GenerativeDesign.Dynamo.PackAndGo.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// True when the type, or one of its base types, is made from the open generic definition.
        /// </summary>
        public static bool IsRawGenericAssignableFrom(this Type genericDefinition, Type type)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                if (current.IsGenericType && current.GetGenericTypeDefinition() == genericDefinition)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
