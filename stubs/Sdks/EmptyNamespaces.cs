// Stands in for the Facebook SDK (Facebook.Unity), Firebase Realtime Database (Firebase.Database)
// and Unity IAP (UnityEngine.Purchasing): the game imports these namespaces but uses nothing in them.
namespace Facebook.Unity {}
namespace Firebase.Database {}
namespace UnityEngine.Purchasing {}
