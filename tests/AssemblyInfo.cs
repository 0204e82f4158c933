using Xunit;

// The Android stand-in keeps one data folder and one UI thread per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
