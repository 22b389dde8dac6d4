using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.SceneManagement;

public static class UIManagerStatic
{
	
	/// <summary>
	/// Danh sách các UI PageBase trong game
	/// </summary>
	public static List<string> PagesName = new List<string>();

	/// <summary>
	/// Giữ vị trí của các Page UI trong game
	/// </summary>
	public static Stack<PageBase> PageStack = new Stack<PageBase>();

	/// <summary>
	/// Clears the stack down to the home page.
	/// Xóa tất cả UI trong stack trừ HomePage
	/// </summary>
	/// <param name="stack">Stack.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static void ClearFromTopToHome<T>(this Stack<T> stack) where T : PageBase
	{		
		// Marks popped entries first and removes them in a second, reverse pass, so indexes stay
		// valid during the first loop.
		string removedMark = "Remove";
		for (int i = 0; i < PagesName.Count; i++)
		{
			if (PagesName[i].Equals("HomePage") == false)
			{
				// Pops once per non-home name; this assumes PagesName matches the stack entry for
				// entry.
				stack.Pop();
				PagesName[i] = removedMark;
			}
		}

		for (int i = PagesName.Count - 1; i >= 0; --i)
		{
			if (PagesName[i] == removedMark)
				PagesName.RemoveAt(i);
		}
	}

	/// <summary>
	/// Thêm một UI vào stack
	/// </summary>
	/// <param name="stack">Stack.</param>
	/// <param name="newEle">New ele.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static void PushCustome<T>(this Stack<T> stack, T newEle) where T : PageBase
	{
		// Pushes only when the page is not already on top, so showing the same page twice makes a
		// single entry.
		if (stack.Count == 0 || !stack.Peek().Equals(newEle))
		{
			stack.Push(newEle);
		}
		// PagesName is rebuilt top-first from the stack after every push.
		ConvertStackToListName(stack);
	}

	/// <summary>
	/// Clears the custome stack.
	/// Xóa hết UI khỏi stack
	/// </summary>
	/// <param name="stack">Stack.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static void ClearCustome<T>(this Stack<T> stack) where T : PageBase
	{
		if (stack == null || stack.Count == 0) return;

		// Iterates a copy because HideToBackToPrePage may change the stack while it is being
		// walked.
		foreach (T ele in stack.ToList())
		{
			if (ele != null && ele != UIManager.Instance.HomePage)
			{
				ele.HideToBackToPrePage();
			}
		}
		stack.Clear();
	}

	/// <summary>
	/// Chuyển đổi danh sách các UI thành danh sách tên UI
	/// </summary>
	/// <param name="stack"></param>
	/// <typeparam name="T"></typeparam>
	private static void ConvertStackToListName<T>(Stack<T> stack) where T : PageBase
	{
		PagesName.Clear();
		PagesName = new List<string>();
		foreach (T ele in stack.ToList())
		{
			if (ele == null)
			{
				// A destroyed page (Unity null) triggers a rebuild of the stack from the names
				// collected so far.
				RebuildFromNames(stack);
				ConvertStackToListName(stack);
				break;
			}

			PagesName.Add(ele.name);			
		}
	}

	/// <summary>
	/// Rebuilds the caller's own stack from the top-first page names. The rebuilt stack lists them
	/// bottom-first, so pushing them back in that order keeps the top on top.
	/// </summary>
	private static void RebuildFromNames<T>(Stack<T> stack) where T : PageBase
	{
		stack.Clear();
		foreach (T page in GetPageStackByListName<T>(PagesName))
			stack.Push(page);
	}

	/// <summary>
	/// Lấy UI page ở đỉnh stack
	/// </summary>
	/// <param name="stack"></param>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public static T PopCustome<T>(this Stack<T> stack) where T : PageBase
	{
		// An empty stack falls back to HomePage, so popping never fails on an empty stack.
		if (stack.Count == 0)
		{
			PushCustome(stack, (T)(object)UIManager.Instance.HomePage);
		}

		//Lấy UI ở đỉnh stack
		T curPage = stack.Pop();

		if (curPage == null)
		{
			RebuildFromNames(stack);
			curPage = stack.Pop();
		}

		// PagesName is top-first, so index 0 is the entry that was just popped.
		if (PagesName.Count > 0)
			PagesName.RemoveAt(0);

		return curPage;
	}

	/// <summary>
	/// Lấy UI page ở đỉnh stack
	/// </summary>
	/// <param name="stack"></param>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public static T PeekCustome<T>(this Stack<T> stack) where T : PageBase
	{
		T curPage = stack.Peek();

		if (curPage == null)
		{
			RebuildFromNames(stack);
			curPage = stack.Peek();
		}

		return curPage;
	}

	/// <summary>
	/// Cập nhật stack khi quay lại in game từ UI
	/// </summary>
	public static void UpdateStackWhenBackUiScene()
	{
		List<string> reverseNames = new List<string>(PagesName);
		// PagesName is top-first while pushing needs bottom-first, so the list is reversed before
		// rebuilding.
		reverseNames.Reverse();
		PageStack = GetPageStackByListName<PageBase>(reverseNames);
	}

	/// <summary>
	/// Chuyển tên UI từ danh sách tên UI thành danh sách UI
	/// </summary>
	/// <param name="pageName"></param>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	private static Stack<T> GetPageStackByListName<T>(List<string> pageName) where T : PageBase
	{
		Stack<T> pages = new Stack<T>();

		foreach (var name in pageName)
		{
			PageBase page = null;
			foreach (var pageBase in UIManager.Instance.ListPageBase)
			{				
				if (pageBase != null && pageBase.name == name)
				{
					page = pageBase;
					break;
				}
			}

			if (page == null)
			{
				Debug.LogError("Get Element By Name Null : " + name);				
			}
			else
			{
				pages.Push((T)page);
			}
		}

		return pages;
	}

	/// <summary>
	/// Loại bỏ một UI ra khỏi stack
	/// </summary>
	/// <param name="stack"></param>
	/// <param name="pageName"></param>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public static bool RemovePageFromStack<T>(this Stack<T> stack, RemovePageNameFromStack pageName) where T : PageBase
	{
		// Only checks the top entry; this throws when PagesName is empty.
		if (PagesName[0].Contains(pageName.ToString()))
		{
			PagesName.RemoveAt(0);
			stack.Pop();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Loại bỏ một UI ra khỏi stack
	/// </summary>
	/// <param name="name"></param>
	public static void RemovePage(RemovePageNameFromStack name)
	{
		// Removes only the first name containing the value; if none matches, Find returns null and
		// nothing is removed.
		var removePage = PagesName.Find(page => page.Contains(name.ToString()));
		
		PagesName.Remove(removePage);

		//Cập nhật lại stack
		List<string> pageNames = new List<string>(PagesName);
		pageNames.Reverse();
		PageStack = GetPageStackByListName<PageBase>(pageNames);
	}
}
