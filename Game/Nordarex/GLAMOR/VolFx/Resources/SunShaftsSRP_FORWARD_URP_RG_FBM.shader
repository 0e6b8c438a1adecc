// Placeholder for the SunShaftsSRP_FORWARD_URP_RG_FBM shader: the shader code is not part of this project; Resources.Load<Shader>("SunShaftsSRP_FORWARD_URP_RG_FBM") finds this file.
