import clr
clr.AddReference("CoolEngine")
from CoolEngine.Engine import Camera

def look_at(x, y, z):
    Camera.LookAt(x, y, z)
