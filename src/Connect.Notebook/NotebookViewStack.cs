/*
 * Loads an inactive notebook, built by the injected builder, as this stack's first view once
 * Zenject injection finishes.
 */
using Connect.GUISupport;
using Connect.Notebook.ViewModels;
using Connect.Startup;
using UniRx;
using UnityEngine;
using Zenject;

namespace Connect.Notebook
{
	public class NotebookViewStack : ViewStack
	{
		public NotebookViewStack() : base("Notebook") { }

		[Inject]
		private InactiveNotebook.Builder InactiveNotebookBuilder;

		[Inject]
		private void Init()
		{
			Load(InactiveNotebookBuilder.Build());
		}
	}
}
