namespace CoolEngine.Engine.Scripting
{
	/// <summary>
	/// Pairs script source text with a module name; neither is checked, so either may be null.
	/// </summary>
	public class PythonSourceFile
	{
		private string _text;
		private string _module;

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
		public string Module
		{
			get { return _module; }
			set { _module = value; }
		}

	}
}
