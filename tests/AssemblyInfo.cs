using Xunit;

// The forms share Program's statics and the device folders, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
