// Stand-in for UnityFS's InputController, the type of WheelBrake's Controller field: empty, since
// nothing calls a member of it.
public class InputController { }
