using SeltaVel.Core.Help;

namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// A float setting shown as a slider from Min to Max in steps of Step. A loaded value is
    /// clamped into [Min, Max]; NaN comes back unchanged.
    /// </summary>
    public class SliderAttribute : VariableAttribute, ISlider
    {
        public float Min { get; }
        public float Max { get; }
        public float Step { get; }
        public float Default { get; }

        public SliderAttribute(int index, string name, string description, float min, float max, float step, float defaultValue = 0)
            : base(index, name, description)
        {
            Min = min;
            Max = max;
            Step = step;
            Default = defaultValue;
        }

        public float Clamp(float value)
        {
            return Clamping.Clamp(value, Min, Max);
        }
    }
}
