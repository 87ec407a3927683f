using Xunit;

// The app keeps process-wide state (Xamarin.Forms platform, preferences, SERVER_URL): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
