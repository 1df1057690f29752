/*
 * Runs whatever change delegate is installed for the given time, so each call adds that step's
 * scenarios to the repository.
 */
namespace Elvezo.Core.ScenarioGeneration.Generators
{
    using System;
    using Elvezo.Core.ScenarioGeneration.Repository;
    using Elvezo.Core.ScenarioGeneration.Experiments;
    using Elvezo.Core.RandomNumbers;


    public class ScenarioGenerator : AbstractScenarioGenerator
    {
        public override void CalculateScenario(IScenarioRepository repository, DateTime atTime, IRandom rnd)
        {
            Changes(repository, atTime, rnd);
        }
    }
}
