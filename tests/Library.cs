using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Manga_Reader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The library beside the executable (Configuration, Books, Scratch), pages whose size tells
/// which one is shown, the program's private members, and a robot that answers its dialogs.
/// </summary>
public static class Library
{
	// Application.ExecutablePath is the test host, so the library is laid out beside it.
	public static readonly string Dir = Path.GetDirectoryName(Application.ExecutablePath);
	public static readonly string Source = Path.Combine(Path.GetTempPath(),"Manga_Reader.Tests");
	public static List<string> Messages = new List<string>();
	static List<Form> Answered = new List<Form>();
	static Dictionary<Form,DateTime> Waiting = new Dictionary<Form,DateTime>();
	static List<KeyValuePair<string,Action<Form>>> Plans = new List<KeyValuePair<string,Action<Form>>>();
	static Timer Clock;
	public static DialogResult DialogAnswer;

	public const string Settings = "<Settings><Window><Book>None</Book></Window><Full><Mode>Button</Mode>" +
		"<Mouse>True</Mouse><Esc>True</Esc></Full><General><Buffer>8</Buffer><Thread>Normal</Thread>" +
		"<Volume>True</Volume><Chapter>True</Chapter></General></Settings>";

	/// <summary>An empty library and source folder, default settings and a fresh robot.</summary>
	public static void Reset()
	{
		Directory.SetCurrentDirectory(Dir);
		foreach(string Folder in new string[] {"Books","Scratch",Source})
			if(Directory.Exists(Path.Combine(Dir,Folder)))
				Directory.Delete(Path.Combine(Dir,Folder),true);
		Directory.CreateDirectory(Path.Combine(Dir,"Configuration"));
		Directory.CreateDirectory(Path.Combine(Dir,"Scratch"));
		Directory.CreateDirectory(Source);
		File.WriteAllText(Path.Combine(Dir,"Configuration/Books.xml"),"<Collection></Collection>");
		File.WriteAllText(Path.Combine(Dir,"Configuration/Settings.xml"),Settings);
		Messages.Clear();
		Plans.Clear();
		Waiting.Clear();
		DialogAnswer = DialogResult.OK;
		if(Clock == null)
		{
			Clock = new Timer();
			Clock.Interval = 50;
			Clock.Tick += Tick;
		}
		Clock.Start();
	}

	public static string BooksXml
	{
		get {return File.ReadAllText(Path.Combine(Dir,"Configuration/Books.xml"));}
	}

	/// <summary>Volume v, chapter c, page p is drawn 100+10v+c wide and 100+p high.</summary>
	public static Size PageSize(int v,int c,int p)
	{
		return new Size(100+10*v+c,100+p);
	}

	public static void Picture(string FileName,Size Size)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(FileName));
		using(Bitmap Image = new Bitmap(Size.Width,Size.Height))
			Image.Save(FileName,ImageFormat.Png);
	}

	/// <summary>
	/// Source folders as File > Import reads them: Book/Vol1/Ch1/p1.png ..., with pages[v][c]
	/// pages in volume v+1, chapter c+1.
	/// </summary>
	public static string SourceBook(string Name,int[][] Pages)
	{
		for(int v=0;v<Pages.Length;v++)
			for(int c=0;c<Pages[v].Length;c++)
				for(int p=1;p<=Pages[v][c];p++)
					Picture(Path.Combine(Source,Name,"Vol"+(v+1),"Ch"+(c+1),"p"+p+".png"),PageSize(v+1,c+1,p));
		return Path.Combine(Source,Name);
	}

	/// <summary>A book written straight into Books.xml and Books, named as an import names it.</summary>
	public static void Book(string Name,int[][] Pages)
	{
		string[] Roman = {"","I","II","III","IV","V"};
		StringBuilder Xml = new StringBuilder("<Collection><Book Name=\""+Name+"\" Author=\"Unknown\" UID=\"1\" TotalVolumes=\""+Pages.Length+"\">");
		for(int v=1;v<=Pages.Length;v++)
		{
			Xml.Append("<Volume Number=\""+v+"\" Name=\"Volume "+Roman[v]+"\" Picture=\"cover.png\" TotalChapters=\""+Pages[v-1].Length+"\">");
			Picture(Path.Combine(Dir,"Books",Name,"cover.png"),new Size(50,60));
			for(int c=1;c<=Pages[v-1].Length;c++)
			{
				Xml.Append("<Chapter Number=\""+c+"\" Name=\"Chapter "+Roman[c]+"\" Picture=\"\" Subber=\"\" TotalPages=\""+Pages[v-1][c-1]+"\">");
				for(int p=1;p<=Pages[v-1][c-1];p++)
				{
					Xml.Append("<Page Number=\""+p+"\">"+p+".png</Page>");
					Picture(Path.Combine(Dir,"Books",Name,"Volume "+Roman[v],"Chapter "+Roman[c],p+".png"),PageSize(v,c,p));
				}
				Xml.Append("</Chapter>");
			}
			Xml.Append("</Volume>");
		}
		File.WriteAllText(Path.Combine(Dir,"Configuration/Books.xml"),Xml.Append("</Book></Collection>").ToString());
	}

	/// <summary>The main window as Main builds it, shown so that its Load runs.</summary>
	public static Form1 Start(string Argument = "")
	{
		Form1 Main = new Form1(Argument);
		Main.Show();
		Application.DoEvents();
		return Main;
	}

	/// <summary>When a form of this type shows, the robot does this to it once.</summary>
	public static void When(string TypeName,Action<Form> Act)
	{
		Plans.Add(new KeyValuePair<string,Action<Form>>(TypeName,Act));
	}

	/// <summary>
	/// Message boxes are read and closed, Mono's folder and file dialogs are given DialogAnswer
	/// (the test has set their path), and the planned forms are worked.
	/// </summary>
	static void Tick(object sender,EventArgs e)
	{
		foreach(Form Open in Application.OpenForms.Cast<Form>().ToArray())
		{
			if(!Open.Visible)
				continue;
			string Name = Open.GetType().Name;
			if(Open is Quick_Import)
			{
				// A progress dialog that no worker ends is ended here, so that the test fails
				// instead of hanging.
				if(!Waiting.ContainsKey(Open))
					Waiting[Open] = DateTime.Now;
				else if(DateTime.Now-Waiting[Open] > TimeSpan.FromSeconds(10))
				{
					Messages.Add("Stuck: "+Name);
					Waiting.Remove(Open);
					Open.DialogResult = DialogResult.Cancel;
				}
			}
			else if(Name == "MessageBoxForm")
			{
				if(Answered.Contains(Open))
					continue;
				Answered.Add(Open);
				Messages.Add((string)Get(Open,"msgbox_text"));
				// Answered on its own thread as its OK button answers it: Mono ignores a Close
				// while the box is disabled or another modal form is the active one.
				Open.BeginInvoke(new MethodInvoker(delegate { Open.DialogResult = DialogResult.OK; }));
			}
			else if(Name == "DialogForm")
				Open.DialogResult = DialogAnswer;
			else
			{
				int Index = Plans.FindIndex(Plan => Plan.Key == Name);
				if(Index >= 0)
				{
					Action<Form> Act = Plans[Index].Value;
					Plans.RemoveAt(Index);
					// Run after this tick, so that the robot can answer the dialogs it opens.
					Open.BeginInvoke(new MethodInvoker(delegate
					{
						try
						{
							Act(Open);
						}
						catch(Exception Error)
						{
							Messages.Add(Error.ToString());
							Open.Close();
						}
					}));
				}
			}
		}
	}

	static MemberInfo Find(Type Type,string Name)
	{
		for(;Type != null;Type = Type.BaseType)
		{
			MemberInfo[] Found = Type.GetMember(Name,BindingFlags.Instance|BindingFlags.Static|BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.DeclaredOnly);
			if(Found.Length > 0)
				return Found[0];
		}
		throw new MissingMemberException(Name);
	}

	public static object Get(object Target,string Name)
	{
		MemberInfo Member = Find(Target.GetType(),Name);
		if(Member is FieldInfo)
			return ((FieldInfo)Member).GetValue(Target);
		return ((PropertyInfo)Member).GetValue(Target,null);
	}

	public static object Call(object Target,string Name,params object[] Arguments)
	{
		try
		{
			return ((MethodInfo)Find(Target as Type ?? Target.GetType(),Name)).Invoke(Target is Type ? null : Target,Arguments);
		}
		catch(TargetInvocationException Error)
		{
			throw Error.InnerException;
		}
	}

	/// <summary>A menu or button handler, called as its Click event calls it.</summary>
	public static void Click(object Target,string Handler)
	{
		Call(Target,Handler,Target,EventArgs.Empty);
	}

	public static Size Shown(Form1 Main)
	{
		return ((PictureBox)Get(Main,"pictureBox1")).Image.Size;
	}

	/// <summary>The tree's nodes, one "Path" line each, as FullPath gives them.</summary>
	public static string Tree(Form1 Main)
	{
		TreeView View = (TreeView)Get(Main,"treeView1");
		View.PathSeparator = "/";
		List<string> Lines = new List<string>();
		Stack<TreeNode> Todo = new Stack<TreeNode>(View.Nodes.Cast<TreeNode>().Reverse());
		while(Todo.Count > 0)
		{
			TreeNode Node = Todo.Pop();
			Lines.Add(Node.FullPath);
			foreach(TreeNode Child in Node.Nodes.Cast<TreeNode>().Reverse())
				Todo.Push(Child);
		}
		return string.Join("\n",Lines);
	}

	/// <summary>Selects a tree node by its path, as a mouse click does.</summary>
	public static void Select(Form1 Main,string FullPath)
	{
		TreeView View = (TreeView)Get(Main,"treeView1");
		View.PathSeparator = "/";
		TreeNode Node = null;
		TreeNodeCollection Level = View.Nodes;
		foreach(string Part in FullPath.Split('/'))
		{
			Node = Level.Cast<TreeNode>().First(Candidate => Candidate.Text == Part);
			Level = Node.Nodes;
		}
		View.SelectedNode = Node;
		Call(Main,"treeView1_AfterSelect",View,new TreeViewEventArgs(Node,TreeViewAction.ByMouse));
	}
}
