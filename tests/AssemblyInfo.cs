using Xunit;

// WinForms wants one thread, and the program's state is static: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
