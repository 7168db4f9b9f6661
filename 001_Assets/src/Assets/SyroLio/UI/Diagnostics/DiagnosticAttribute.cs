using System;

namespace SyroLio.UI.Diagnostics
{
    public enum DiagnosticColor
    {
        Blue
    }

    // A diagnostic shown while the state it marks runs (see DiagnosticCommand): started once, updated every frame,
    // its ToString() is the line shown on screen.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public abstract class DiagnosticAttribute : Attribute
    {
        public virtual void OnStart()
        {
        }

        public virtual void OnUpdate()
        {
        }
    }

    // Frames per second, measured on the engine clock over the last second.
    public sealed class FPSCounterAttribute : DiagnosticAttribute
    {
        private readonly DiagnosticColor _color;
        private float _intervalStart;
        private int _frames;
        private float _fps;

        public FPSCounterAttribute(DiagnosticColor color)
        {
            _color = color;
        }

        public override void OnStart()
        {
            _intervalStart = UnityEngine.Time.realtimeSinceStartup;
            _frames = 0;
        }

        public override void OnUpdate()
        {
            _frames++;
            var elapsed = UnityEngine.Time.realtimeSinceStartup - _intervalStart;
            if (elapsed >= 1f)
            {
                _fps = _frames / elapsed;
                _frames = 0;
                _intervalStart += elapsed;
            }
        }

        public override string ToString()
        {
            return string.Format("<color={0}>FPS: {1:0}</color>", _color.ToString().ToLowerInvariant(), _fps);
        }
    }
}
