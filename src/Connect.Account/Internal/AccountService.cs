using Connect.Networking;
using Connect.Persistence.Entities;
using Connect.Persistence.Types;
using Connect.ScreenSpace;
using Connect.ServerProxy._Generated.WebServices;
using Connect.Settings;
using UniRx;
using Zenject;

namespace Connect.Account.Internal
{
    /// <summary>
    /// The account of this device: created once its session is activated, and kept for later starts.
    /// </summary>
    public class AccountService
    {
        /// <summary>
        /// The setting that keeps the session, so later starts talk to the server as this account.
        /// </summary>
        const string SessionSettingKey = "SessionID";

        [Inject] private AppSettings AppSettings;
        [Inject] private ScreenSpaceViewStack ScreenSpaceViewStack;

        /// <summary>
        /// Keeps the session of the activated account (AccountWebService.CreateAccount has made it the current one).
        /// </summary>
        public void CreateAccount(AccountWebService.CreateAccountResult result)
        {
            Database.Save(new Setting { Key = SessionSettingKey, Value = result.SessionID });
            AppSettings.WasLoggedInBefore.Value = true;
            ScreenSpaceViewStack.Clear();
        }

        /// <summary>
        /// Takes up the session kept by an earlier start, unless this run has one already.
        /// </summary>
        internal void RestoreSession()
        {
            Database.Read(db => db.Settings.Find(SessionSettingKey))
                    .Subscribe(setting =>
                    {
                        if (setting != null && ServerSession.ID == null) ServerSession.ID = setting.Value;
                    });
        }
    }
}
