/// <summary>
/// Exposes named scenes as static properties. Each property passes its own name string to the
/// inherited GetValue on every access rather than storing a result. The SweepEfectScene name is
/// used exactly as spelled.
/// </summary>
public class ProjectScene : PartialEnum<ProjectScene>
{
    public static ProjectScene StartScene { get { return GetValue("StartScene"); } }
    public static ProjectScene StageSelectScene { get { return GetValue("StageSelectScene"); } }
    public static ProjectScene SweepEfectScene { get { return GetValue("SweepEfectScene"); } }
	public static ProjectScene PlayScene { get { return GetValue("PlayScene"); } }
    public static ProjectScene MenuScene { get { return GetValue("MenuScene"); } }
	public static ProjectScene WebViewScene { get { return GetValue("WebViewScene"); } }
    public static ProjectScene PlayResultScene { get { return GetValue("PlayResultScene"); } }
}
