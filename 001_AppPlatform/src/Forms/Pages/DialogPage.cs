/*
 * Loads the page the same way AsyncPage does, but awaits the load in line and then waits for a
 * subclass to complete TaskCompletionSource with the result.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App.Platform.Forms.Pages
{
	public abstract class DialogPage<TIntent, TResult> : AsyncPage<TIntent>
	{
		public DialogPage() : base()
		{
			
		}

		public async Task<TResult> PresentAsync(TIntent intent)
		{
			this.Intent = intent;
			try
			{
				OnPageLoading();
				await LoadPageAsync();
				OnPageLoaded();
			}
			catch(System.Exception)
			{
				OnPageFailed();
			}
			return await TaskCompletionSource.Task;
		}

		/// <summary>
		/// There is one source per page instance. Once it completes, every later PresentAsync call
		/// returns that same result.
		/// </summary>
		protected TaskCompletionSource<TResult> TaskCompletionSource = new TaskCompletionSource<TResult>();
	}
}
