using Xunit;

// The data service tests and the example share the service's port, and the windows share one
// display: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
