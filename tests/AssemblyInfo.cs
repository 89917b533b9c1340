using Xunit;

// The game and the engine stand-in are static singletons: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
