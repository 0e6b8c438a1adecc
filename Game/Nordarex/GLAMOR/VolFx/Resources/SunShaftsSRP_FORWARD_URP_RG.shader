// Placeholder for the SunShaftsSRP_FORWARD_URP_RG shader: the shader code is not part of this project; Resources.Load<Shader>("SunShaftsSRP_FORWARD_URP_RG") finds this file.
