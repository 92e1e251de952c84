using Xunit;

// The engine stand-in is one process-wide world: client tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
