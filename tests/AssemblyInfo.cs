using Xunit;

// The stand-ins hold static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
