namespace Dalnetix.StateMachine
{
    /// <summary>The dummy result object.</summary>
    public class DummyResultObject
    {
        #region Static Fields

        /// <summary>The instace.</summary>
        public static DummyResultObject Instace = new();

        #endregion
    }
}
