// The game keeps its state in statics (globalData.dane, the getInstance fields, PlayerPrefs), so
// the tests run one at a time, each on a fresh host.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
