/*
 * Lets a generator produce the next step of every allowed scenario type through a replaceable
 * ChangeGenerator delegate. Until AddNoise installs another delegate, Changes is ZeroChange.
 * ZeroChange adds, for each type, a scenario at the given date that copies the type's last rate,
 * or a zero rate if the type has none yet.
 */
namespace Elvezo.Core.ScenarioGeneration.Generators
{
    using System;
    using Elvezo.Core.ScenarioGeneration.Repository;
    using Elvezo.Core.ScenarioGeneration.Scenarios;
    using Elvezo.Core.ScenarioGeneration.Experiments;
    using Elvezo.Core.RandomNumbers;

    public abstract class AbstractScenarioGenerator : IScenarioGenerator
    {
        private static readonly ChangeGenerator ZeroChange = 
            (IScenarioRepository repo, DateTime date, IRandom rnd) => 
            { foreach (var scenarioType in ScenarioTypes.AllowedTypes) { repo.Add(InitOrNoChange(repo, scenarioType, date)); } };

        protected ChangeGenerator Changes = ZeroChange;

        private static IScenario InitOrNoChange(IScenarioRepository repo, ScenarioType type, DateTime date)
        {
            if (!repo.HasAny(type))
            {
                // create a 0 scenario
                return ScenarioTypes.Create(type, date, 0.0m);
            }
            else
            {
                // create a copy of the last
                return ScenarioTypes.Create(type, date, repo.GetLast(type).Rate);
            }
        }

        public abstract void CalculateScenario(IScenarioRepository repository, DateTime t, IRandom rnd);

        /// <summary>
        /// Replaces the current delegate rather than chaining onto it, and returns this so calls
        /// can be chained.
        /// </summary>
        public IScenarioGenerator AddNoise(ChangeGenerator fun)
        {
            Changes = fun;
            return this;
        }
    }


}
