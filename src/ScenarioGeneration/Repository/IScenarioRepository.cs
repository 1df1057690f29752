/*
 * Contract for a store of scenarios grouped by ScenarioType. Scenarios can be read per type, all
 * together or as the latest entries, and the store can be exported as CSV.
 */
using Elvezo.Core.ScenarioGeneration.Scenarios;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Elvezo.Core.ScenarioGeneration.Repository
{
    /// <summary>
    /// A store of scenarios, grouped by their type.
    /// </summary>
    public interface IScenarioRepository
    {
        bool HasAny(ScenarioType type);
        void Add(IScenario scenario);

        IEnumerable<ScenarioType> RegisteredScenarioTypes { get; }

        ReadOnlyCollection<IScenario> this[ScenarioType type] { get; }

        ReadOnlyCollection<IScenario> AllScenarios { get; }

        ReadOnlyCollection<IScenario> GetLast(ScenarioType type, int index = 1);
        /// <summary>
        /// A call GetLast(type) binds to this overload, because C# prefers the candidate that needs
        /// no default argument, so the collection overload needs an explicit index.
        /// </summary>
        IScenario GetLast(ScenarioType type);

        string ToCsv(string id, string sep, bool header);
    }
}
