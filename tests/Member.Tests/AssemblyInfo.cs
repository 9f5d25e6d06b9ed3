using Xunit;

// The app keeps global state (XLabs' resolver, Xamarin.Forms' Application and platform services),
// so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
