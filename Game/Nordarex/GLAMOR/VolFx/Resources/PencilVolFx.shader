// Placeholder for the PencilVolFx shader: the shader code is not part of this project; Resources.Load<Shader>("PencilVolFx") finds this file.
