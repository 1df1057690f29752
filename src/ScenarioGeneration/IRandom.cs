using Elvezo.Core.ScenarioGeneration.Repository;
using System;

namespace Elvezo.Core.ScenarioGeneration
{
    /// <summary>
    /// A methods to generate random numbers.
    /// </summary>
    public interface IRandom
    {
        /// <summary>
        /// Method to return a new number
        /// </summary>
        int Next();
        int Next(int min, int max);
        double NextDouble();
    }

    /// <summary>
    /// A method to generate a randomized change to apply to a scenario
    /// </summary>
    /// <param name="repo">The repository of historic scenarios</param>
    /// <param name="time">The time of the move</param>
    /// <param name="rnd">The random generator</param>
    public delegate void ChangeGenerator(IScenarioRepository repo, DateTime time, IRandom rnd);
}
