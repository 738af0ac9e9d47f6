using Xunit;

// The tests drive one WinForms message loop; they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
