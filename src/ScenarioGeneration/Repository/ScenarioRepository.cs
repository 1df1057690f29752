/*
 * Keeps scenarios in one list per scenario type, plus the most recently added scenario per type,
 * so callers can read a whole history, the newest entry or a fixed-length tail. Add appends to the
 * list and updates both dictionaries. The readers never change stored data, and when a type has no
 * entries they return zero-rate scenarios from ScenarioTypes.Create instead of failing. ToCsv and
 * ToString walk the same lists to export them as delimited rows or a fixed-width table.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using Elvezo.Core.ScenarioGeneration.Scenarios;
using Elvezo.Core.ScenarioGeneration.Experiments;

namespace Elvezo.Core.ScenarioGeneration.Repository
{
    public class ScenarioRepository : IScenarioRepository
    {
        /// <summary>
        /// History per type in insertion order; the indexer hands out a view over this same list.
        /// </summary>
        private readonly ConcurrentDictionary<ScenarioType, List<IScenario>> _scenarios
            = new ConcurrentDictionary<ScenarioType, List<IScenario>>();
        /// <summary>
        /// Latest added scenario per type, read by the single-argument GetLast without touching the
        /// lists.
        /// </summary>
        private readonly ConcurrentDictionary<ScenarioType, IScenario> _lasts
            = new ConcurrentDictionary<ScenarioType, IScenario>();

        /// <summary>
        /// Returns the last index scenarios of a type as a new list, oldest first. With five
        /// stored, index 2 gives the fourth and fifth; with three stored, index 5 gives two
        /// zero-rate fillers dated like the first entry, then the three. Index 0 gives an empty
        /// result. A negative index throws from Enumerable.Repeat when the type is missing and
        /// gives an empty result otherwise.
        /// </summary>
        public ReadOnlyCollection<IScenario> GetLast(ScenarioType type, int index = 1)
        {
            if (!_scenarios.TryGetValue(type, out List<IScenario> scenarios))
            {
                // create a fictive dummy choice
                return new ReadOnlyCollection<IScenario>(
                        Enumerable.Repeat(ScenarioTypes.Create(type, DateTime.MinValue, 0.0m), index).ToList());
            }
            else
            {
                // extend scenarios with copies of the first value, if index is larger than current size of scenarios
                if (index > scenarios.Count)
                    scenarios = 
                        Enumerable.Repeat(
                            ScenarioTypes.Create(type, scenarios[0].AtTime, 0.0m), 
                            index - scenarios.Count
                            ).Concat(scenarios).ToList();

                var start = Math.Max(scenarios.Count - index, 0);
                return new ReadOnlyCollection<IScenario>(
                        scenarios.Where((c, i) => i >= start).ToList());
            }
        }

        public bool HasAny(ScenarioType type) 
            => _scenarios.ContainsKey(type);

        public void Add(IScenario scenario)
        {
            List<IScenario> scenarios = null;
            // A known type gets the scenario appended to its stored list; a new type gets a fresh
            // one-item list.
            if (_scenarios.TryGetValue(scenario.Type, out scenarios))
            {
                _scenarios[scenario.Type].Add(scenario);
                _lasts[scenario.Type] = scenario;
            }
            else
            {
                scenarios = new List<IScenario>() { scenario };
                _scenarios.AddOrUpdate(scenario.Type, scenarios, (key, oldValue) => scenarios);
                _lasts.AddOrUpdate(scenario.Type, scenario, (key, oldValue) => scenario);
            }
        }

        /// <summary>
        /// ReadOnlyCollection wraps the stored list without copying, so the view shows scenarios
        /// added later; an unknown type gives an empty collection.
        /// </summary>
        public ReadOnlyCollection<IScenario> this[ScenarioType type]
        {
            get
            {
                if (!_scenarios.TryGetValue(type, out List<IScenario> scenario))
                    return new ReadOnlyCollection<IScenario>(new List<IScenario>());

                return new ReadOnlyCollection<IScenario>(scenario);
            }
        }

        /// <summary>
        /// Reads _lasts, so this is the last scenario added, not the one with the latest AtTime; an
        /// unknown type gives a zero-rate scenario at DateTime.MinValue.
        /// </summary>
        public IScenario GetLast(ScenarioType type)
        {
            if(!_lasts.TryGetValue(type, out IScenario last))
                return ScenarioTypes.Create(type, DateTime.MinValue,0.0m);

            return last;
        }

        public IEnumerable<ScenarioType> RegisteredScenarioTypes => _scenarios.Keys;

        /// <summary>
        /// Flattens every type's list into one new list, with types in dictionary enumeration
        /// order.
        /// </summary>
        public ReadOnlyCollection<IScenario> AllScenarios
            => new ReadOnlyCollection<IScenario>(_scenarios.SelectMany(x => x.Value).ToList());

        /// <summary>
        /// Writes one row per scenario as id, date, rate and enum name, repeating the given id on
        /// every row; rows follow type order, then insertion order.
        /// </summary>
        public string ToCsv(string id = "0", string sep = ";", bool header = false)
        {
            var csv = "";
            if (header)
                csv = string.Join(sep, new string[] { "Id", "AtTime", "Rate", "Type" }) + "\n";

            foreach(var typeScenarios in _scenarios)
            {
                foreach(var scenario in typeScenarios.Value)
                {
                    csv += id + sep;
                    csv += scenario.AtTime.ToString("yyyy-MM-dd") + sep;
                    // The decimal rate uses the default ToString, so its decimal separator follows
                    // the current culture.
                    csv += scenario.Rate + sep;
                    csv += scenario.Type.ToString("G");
                    csv += "\n";
                }
            }

            return csv;
        }

        /// <summary>
        /// Builds one row per distinct AtTime with one cell per scenario at that date, each padded
        /// to 16 characters. Two scenarios with the same type and AtTime make the inner
        /// ToDictionary throw.
        /// </summary>
        public override string ToString()
        {
            const int width = 16;
            var table = 
                _scenarios.SelectMany(x => x.Value)
                .GroupBy(x => x.AtTime, x => x)
                .ToDictionary(x => x.Key, x => x.ToDictionary(y=>y.Type,y=>y));
            var strOut =
                _scenarios.Keys.Aggregate(
                    "AtTime".PadLeft(width),
                    (s,e) => s + e.ToString().PadLeft(width)
                    ) + "\n";
            foreach (var key in table.Keys)
            {
                strOut += key.ToString("yyyy-MM-dd").PadLeft(width);
                foreach(var cell in table[key])
                {
                    // p5 prints the rate as a percentage with five decimals, so 0.0125 shows as
                    // 1.25000 followed by a percent sign, in the current culture.
                    strOut += cell.Value.Rate.ToString("p5").PadLeft(width);
                }
                strOut += "\n";
            }
            return strOut;
        }
    }
}
