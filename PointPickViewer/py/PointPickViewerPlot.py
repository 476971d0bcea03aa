"""3D plot of PointPickViewer's frames (called by clsPythonFunc through pythonnet).

Set_xdata (X labels), Set_ydata (frame ids), ResetCount, then one Set_zdata per frame,
then SurfacePlot, which shows the plot and returns when its window is closed.
"""
import gc
import numpy as np
import matplotlib.pyplot as plt

_xdata = []
_ydata = []
_zdata = []


def Set_xdata(xdata):
    global _xdata
    _xdata = [float(v) for v in xdata]


def Set_ydata(ydata):
    global _ydata
    _ydata = [int(v) for v in ydata]


def ResetCount():
    global _zdata
    _zdata = []


def Set_zdata(zdata):
    """Adds one frame's intensities and returns the number of frames held."""
    _zdata.append([float(v) for v in zdata])
    return len(_zdata)


def SurfacePlot(zmin, zmax, mode, title, text_path, image_path, colormap, x_title, y_title, z_title):
    """mode 1: surface, 2: wire frame, 3: both. text_path and image_path come empty from
    the program (its plot settings set neither)."""
    count = min([len(_xdata)] + [len(z) for z in _zdata])
    x = np.array(_xdata[:count])
    y = np.array(_ydata[:len(_zdata)])
    z = np.array([row[:count] for row in _zdata])
    xx, yy = np.meshgrid(x, y)

    fig = plt.figure(figsize=(9, 7))
    fig.canvas.manager.set_window_title(title)
    ax = fig.add_subplot(111, projection="3d")
    if mode & 1:
        ax.plot_surface(xx, yy, z, cmap=colormap, vmin=zmin, vmax=zmax, linewidth=0)
    if mode & 2:
        ax.plot_wireframe(xx, yy, z, color="black", linewidth=0.5)
    if -3.0e38 < zmin < zmax < 3.0e38:
        ax.set_zlim(zmin, zmax)
    ax.set_xlabel(x_title)
    ax.set_ylabel(y_title)
    ax.set_zlabel(z_title)
    plt.show()
    plt.close(fig)
    del fig, ax
    gc.collect()


def Close():
    plt.close("all")
