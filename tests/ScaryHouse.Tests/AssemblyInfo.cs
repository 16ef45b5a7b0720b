using Xunit;

// One game (one SDL window, one GL context) runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
