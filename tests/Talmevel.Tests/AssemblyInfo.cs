using Xunit;

// The code under test keeps process-wide state (settings, loggers, factories), so test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
