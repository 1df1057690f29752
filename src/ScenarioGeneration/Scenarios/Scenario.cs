using System;

namespace Elvezo.Core.ScenarioGeneration.Scenarios
{
    /// <summary>
    /// A rate of a given type at a point in time, as made by ScenarioTypes.Create.
    /// </summary>
    public class Scenario : IScenario
    {
        public Scenario(ScenarioType type, DateTime atTime, decimal rate)
        {
            Type = type;
            AtTime = atTime;
            Rate = rate;
        }

        public DateTime AtTime { get; }
        public decimal Rate { get; }
        public ScenarioType Type { get; }
    }
}
