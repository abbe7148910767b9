// Ordinals index the face groups (mFaces) of Drone and MenuSpakk.
public enum DroneMood { Normal = 0, Happy = 1, Angry = 2, Sad = 3, Derp = 4 }
