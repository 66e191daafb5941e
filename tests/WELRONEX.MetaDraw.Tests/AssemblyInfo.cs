using Xunit;

// Windows Forms controls live on one thread: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
