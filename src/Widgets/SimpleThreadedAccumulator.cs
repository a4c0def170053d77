namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// Done returns how much InThreadCounter grew since the last Done, or since Start, which resets
    /// the counter and ToUse.
    /// </summary>
    public class SimpleThreadedAccumulator
    {
        public float Done() {
            float increase = this.InThreadCounter - this.ToUse;
            this.ToUse = this.InThreadCounter;
            return increase;
        }
        
        public void Start() {
            this.InThreadCounter = 0f;
            this.ToUse = 0f;
        }
        
        public float InThreadCounter = 0f;
        
        public float ToUse = 0f;
    }
}
