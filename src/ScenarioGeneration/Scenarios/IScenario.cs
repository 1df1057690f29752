using System;

namespace Elvezo.Core.ScenarioGeneration.Scenarios
{
    /// <summary>
    /// A rate of a given type at a point in time.
    /// </summary>
    public interface IScenario
    {
        DateTime AtTime { get; }
        decimal Rate { get; }
        ScenarioType Type { get; }
    }

    public enum ScenarioType
    {
        Undefined = 0,
        Inflation = 1,
        BondLong = 2,
        LendingRetail = 3
    }
}
