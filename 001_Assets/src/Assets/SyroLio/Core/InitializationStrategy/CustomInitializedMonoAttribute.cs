using System;

namespace SyroLio.Core.InitializationStrategy
{
    // MonoSingleton<T>.Instance does not create an instance of a class marked so: MonoSingleton<T>.Initialize() does.
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class CustomInitializedMonoAttribute : Attribute
    {
    }
}
