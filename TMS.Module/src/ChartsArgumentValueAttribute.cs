using System;

namespace TMS.Module {
    /// <summary>
    /// Names the members a chart of the class plots: Argument along the axis, Value as the bar.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ChartsArgumentValueAttribute : Attribute
    {
        private string argument;
        private string value;
        public string Argument
        {
            get { return argument; }
            set { argument = value; }
        }
        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
