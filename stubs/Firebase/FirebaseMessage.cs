// Stand-in for Firebase Cloud Messaging's Firebase.Messaging.FirebaseMessage (Firebase is not available here).
// The app only passes messages along (IFirebaseProvider.OnMessageReceived) and reads no member.
namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
	}
}
