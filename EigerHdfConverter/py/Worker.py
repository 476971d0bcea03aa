# Worker: the Python side of EigerHdfConverter (imported by clsEigerHdfPythonFunc from <current dir>/py).
# Reads Eiger HDF5 master files (and the data files they link to) with h5py and numpy.
import threading

import h5py
import numpy as np

DATA = "/entry/data"
DET = "/entry/instrument/detector/"
SPEC = DET + "detectorSpecific/"

# GetHdfParameters items 2..33, in emEigerHdfParameterIndex order: (path, kind)
PARAMETERS = [
    ("/entry/instrument/beam/incident_wavelength", float),
    (DET + "beam_center_x", float),
    (DET + "beam_center_y", float),
    (DET + "bit_depth_image", int),
    (DET + "bit_depth_readout", int),
    (DET + "count_time", float),
    (DET + "description", str),
    (SPEC + "auto_summation", int),
    (SPEC + "compression", str),
    (SPEC + "countrate_correction_count_cutoff", int),
    (SPEC + "data_collection_date", str),
    (SPEC + "eiger_fw_version", str),
    (SPEC + "frame_count_time", float),
    (SPEC + "frame_period", float),
    (SPEC + "nimages", int),
    (SPEC + "ntrigger", int),
    (SPEC + "number_of_excluded_pixels", int),
    (SPEC + "photon_energy", float),
    (SPEC + "software_version", str),
    (SPEC + "trigger_mode", str),
    (SPEC + "x_pixels_in_detector", int),
    (SPEC + "y_pixels_in_detector", int),
    (DET + "detector_distance", float),
    (DET + "detector_number", str),
    (DET + "detector_readout_time", float),
    (DET + "frame_time", float),
    (DET + "pixel_mask_applied", int),
    (DET + "sensor_material", str),
    (DET + "sensor_thickness", float),
    (DET + "threshold_energy", float),
    (DET + "x_pixel_size", float),
    (DET + "y_pixel_size", float),
]


def _value(h5, path, kind):
    """A scalar as a plain Python int/float, a string as a list of its UTF-8 byte values."""
    if path not in h5:
        return [] if kind is str else kind(0)
    val = h5[path][()]
    if kind is str:
        if isinstance(val, np.ndarray):
            val = val.flat[0]
        if isinstance(val, str):
            val = val.encode("utf-8")
        return list(bytes(val))
    return kind(np.asarray(val).flat[0])


def _datalists(h5):
    return sorted(h5[DATA].keys()) if DATA in h5 else []


def IsMasterFile(path):
    """1 for an Eiger master file (data group and detector description), else 0."""
    try:
        with h5py.File(str(path), "r") as h5:
            return 1 if (DATA in h5 and DET + "detectorSpecific" in h5) else 0
    except Exception:
        return 0


def GetHdfParameters(path):
    with h5py.File(str(path), "r") as h5:
        names = _datalists(h5)
        counts = [int(h5[DATA + "/" + n].shape[0]) for n in names]
        return [names, counts] + [_value(h5, p, k) for p, k in PARAMETERS]


def GetDataNum(path, datalist):
    """[frame count, image_nr_high, image_nr_low] of one datalist."""
    with h5py.File(str(path), "r") as h5:
        ds = h5[DATA + "/" + str(datalist)]
        num = int(ds.shape[0])
        return [num, int(ds.attrs.get("image_nr_high", num)), int(ds.attrs.get("image_nr_low", 1))]


def GetMaskData(files, x, y):
    """The pixel mask (y rows of x values, >0 = excluded) of the first file."""
    mask = np.zeros((y, x), dtype=np.int64)
    with h5py.File(str(files[0]), "r") as h5:
        if SPEC + "pixel_mask" in h5:
            src = h5[SPEC + "pixel_mask"][()]
            mask[:src.shape[0], :src.shape[1]] = src[:y, :x]
    return mask.tolist()


def _run(batches, x, y, checker):
    files = {}
    done = 0
    try:
        for batch in batches:
            for order in batch:
                if checker.CancelOn:
                    return
                img = np.zeros((y, x), dtype=np.int64)
                for info in order.Files:
                    if info.File not in files:
                        files[info.File] = h5py.File(str(info.File), "r")
                    for dl in info.Datalists:
                        ds = files[info.File][DATA + "/" + str(dl.Datalist)]
                        for idx in dl.Indexes:
                            if checker.CancelOn:
                                return
                            img += ds[int(idx), :y, :x].astype(np.int64)
                done += 1
                checker.AddData(order.Id, x, y, done, img.ravel().tolist())
    finally:
        for h5 in files.values():
            h5.close()
        checker.SetEnd()


def StartThread(batches, total, x, y, mask_file, parallel_max, checker):
    """Starts summing the frames of every order in a background thread and returns at once.
    Each order's sum goes to checker.AddData; the thread stops when checker.CancelOn is set."""
    threading.Thread(target=_run, args=(list(batches), int(x), int(y), checker)).start()
    return 0
