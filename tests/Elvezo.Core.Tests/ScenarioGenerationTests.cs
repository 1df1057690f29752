/*
 * Generates scenarios into a repository for two dates and reads them back. A plain generator adds
 * one zero-rate scenario for each of three types. An added noise step then raises each type's last
 * rate. The facts also check lookups by type and by count, the empty Undefined type, and the CSV
 * and text output.
 */
using System;
using System.Linq;
using Elvezo.Core.RandomNumbers;
using Elvezo.Core.ScenarioGeneration.Experiments;
using Elvezo.Core.ScenarioGeneration.Generators;
using Elvezo.Core.ScenarioGeneration.Repository;
using Elvezo.Core.ScenarioGeneration.Scenarios;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class ScenarioGenerationTests
    {
        [Fact]
        public void Scenarios_generated_into_a_repository()
        {
            IScenarioRepository repository = new ScenarioRepository();
            var generator = new ScenarioGenerator();
            var random = new XorShiftRandom(1);

            // With no noise the generator registers Inflation, BondLong and LendingRetail, each at
            // rate 0.
            generator.CalculateScenario(repository, new DateTime(2020, 1, 1), random);
            Assert.Equal(new[] { ScenarioType.Inflation, ScenarioType.BondLong, ScenarioType.LendingRetail },
                repository.RegisteredScenarioTypes.OrderBy(x => x));
            Assert.All(repository.AllScenarios, x => Assert.Equal(0m, x.Rate));

            // The noise step adds a new scenario per allowed type. Since Next's upper bound is
            // exclusive, rnd.Next(1, 2) is always 1, so each adds exactly 0.01 to the last rate.
            generator.AddNoise((repo, time, rnd) =>
                {
                    foreach (var type in ScenarioTypes.AllowedTypes)
                        repo.Add(ScenarioTypes.Create(type, time, repo.GetLast(type).Rate + rnd.Next(1, 2) / 100m));
                })
                .CalculateScenario(repository, new DateTime(2021, 1, 1), random);

            Assert.Equal(0.01m, repository.GetLast(ScenarioType.Inflation).Rate);
            // Two runs leave two BondLong scenarios.
            Assert.Equal(2, repository[ScenarioType.BondLong].Count);
            // Three BondLong entries are requested though only two exist; the expected result has
            // three rates, the first dated 1 January 2020.
            var lastThree = repository.GetLast(ScenarioType.BondLong, 3);
            Assert.Equal(new[] { 0m, 0m, 0.01m }, lastThree.Select(x => x.Rate));
            Assert.Equal(new DateTime(2020, 1, 1), lastThree[0].AtTime);
            // A type with no scenarios reads back as DateTime.MinValue and an empty list.
            Assert.Equal(DateTime.MinValue, repository.GetLast(ScenarioType.Undefined).AtTime);
            Assert.Empty(repository[ScenarioType.Undefined]);

            // Writes the rows with id "7", ";" as separator and a header. There are three types
            // times two dates, giving six data rows, starting with 2020.
            var csv = repository.ToCsv("7", ";", header: true).Split('\n');
            Assert.Equal("Id;AtTime;Rate;Type", csv[0]);
            Assert.Equal(6, csv.Count(x => x.StartsWith("7;")));
            Assert.StartsWith("7;2020-01-01;", csv[1]);
            Assert.Equal(3, repository.ToString().Split('\n').Count(x => x.Length > 0));
        }
    }
}
