/*
 * Marker attribute with no members, usable only on enum declarations.
 */
using System;

namespace Code.Infrastructure.Generators
{
    [AttributeUsage(AttributeTargets.Enum)]
    public class AudioMixerEnum : Attribute
    {
        
    }
}
