/// <summary>
/// Contract with a bool-returning goTo and a refresh taking an ItemNaviItemUI.
/// </summary>
public interface IItemNaviItemPlace
{
    bool goTo();
    void refresh(ItemNaviItemUI naviItem);
}
