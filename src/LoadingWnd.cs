using UnityEngine;

class LoadingWnd : GuiScreen
{

}
