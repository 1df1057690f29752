/*
 * The scenario types a generator steps forward, and the factory that makes one scenario of a type.
 */
namespace Elvezo.Core.ScenarioGeneration.Experiments
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Elvezo.Core.ScenarioGeneration.Scenarios;

    public static class ScenarioTypes
    {
        /// <summary>
        /// Every ScenarioType but Undefined.
        /// </summary>
        public static readonly IEnumerable<ScenarioType> AllowedTypes =
            Enum.GetValues<ScenarioType>().Where(x => x != ScenarioType.Undefined).ToArray();

        public static IScenario Create(ScenarioType type, DateTime atTime, decimal rate)
            => new Scenario(type, atTime, rate);
    }
}
