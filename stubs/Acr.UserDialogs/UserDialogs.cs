// Stand-in for Acr.UserDialogs: only the loading dialog the phone app calls (ShowLoading,
// HideLoading). The device stand-in puts its own implementation in UserDialogs.Instance; until
// then the loading text is only kept, never drawn.
namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title);
        void HideLoading();
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new KeptLoading();

        class KeptLoading : IUserDialogs
        {
            public string Title;
            public void ShowLoading(string title) => Title = title ?? "";
            public void HideLoading() => Title = null;
        }
    }
}
