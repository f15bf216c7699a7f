namespace Melvavel.Renderers
{
    // Summary:
    //     Defines the labels of the return key of the keyboard for a Xamarin.Forms.Entry.
    public enum ReturnKeyTypes
    {
        // Summary:
        //     The default value.
        Default = 0,
        //
        // Summary:
        //     Use this key when the user is navigating to some place after the Entry.
        Go = 1,
        //
        // Summary:
        //     Use this key when the Entry is a part of a larger search experience.
        Google = 2,
        //
        // Summary:
        //     Use this key when the user is committing to a join operation.
        Join = 3,
        //
        // Summary:
        //     Use this key when the user is proceeding to a next step.
        Next = 4,
        //
        // Summary:
        //     Use this key when the user is going to start some form of routing.
        Route = 5,
        //
        // Summary:
        //     Use this key when the user is going to invoke search functionality.
        Search = 6,
        //
        // Summary:
        //     Use this key when the user is sending something (for example a text message).
        Send = 7,
        //
        // Summary:
        //     Use this key when the Entry is a part of a larger search experience.
        Yahoo = 8,
        //
        // Summary:
        //     Use this key when the user is completing the editing of some content.
        Done = 9,
        //
        // Summary:
        //     Use this key when the user is going to perform an emergency call.
        EmergencyCall = 10,
        //
        // Summary:
        //     Use this key when the user is moving to a continuation within the app.
        Continue = 11,
    }
}
