// Stand-in for ToolkitScriptManager of AjaxControlToolkit, which NuGet does not serve: a plain ScriptManager.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ToolkitScriptManager : ScriptManager
    {
    }
}
