using Elvezo.Core.ScenarioGeneration.Repository;
using System;

namespace Elvezo.Core.ScenarioGeneration.Generators
{
    /// <summary>
    /// Generator of new scenarios
    /// </summary>
    public interface IScenarioGenerator
    {
        /// <summary>
        /// Calculates a new scenario and append it to the repository
        /// </summary>
        /// <param name="repository">The current repository</param>
        /// <param name="t">The timestamp of the calculated scenario</param>
        /// <param name="rnd">A random number generator</param>
        void CalculateScenario(IScenarioRepository repository, DateTime t, IRandom rnd);

        /// <summary>
        /// Add a random change to the generated scenario
        /// </summary>
        /// <param name="fun">The random change</param>
        IScenarioGenerator AddNoise(ChangeGenerator fun);
    }
}
