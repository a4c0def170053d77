using Xunit;

// The library keeps its frame clock, events and registries in static state, as the game does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
