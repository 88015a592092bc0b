#!/usr/bin/env python3
"""Stand-in for a device on the network that plays the stream: it sends a control message (a
ControlMsg of 108 bytes: +0 int32 its audio port, +104 float32 volume 0..1, little-endian) to the
program's control port each second, and writes the datagrams it receives on its audio port to an
.mp3 file (decode it with `lame --decode`)."""
import argparse
import socket
import struct
import time

parser = argparse.ArgumentParser(description=__doc__)
parser.add_argument("--host", default="127.0.0.1", help="the program's address")
parser.add_argument("--control-port", type=int, default=50505)
parser.add_argument("--audio-port", type=int, default=50600)
parser.add_argument("--volume", type=float, default=1.0)
parser.add_argument("--seconds", type=float, default=10.0, help="how long to run")
parser.add_argument("--out", default="device.mp3")
args = parser.parse_args()

audio = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
audio.bind(("0.0.0.0", args.audio_port))
audio.settimeout(0.1)
control = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
message = struct.pack("<i100xf", args.audio_port, args.volume)

received = 0
end = time.time() + args.seconds
next_message = 0.0
with open(args.out, "wb") as out:
    while time.time() < end:
        if time.time() >= next_message:
            control.sendto(message, (args.host, args.control_port))
            next_message = time.time() + 1.0
        try:
            data = audio.recv(65536)
        except socket.timeout:
            continue
        out.write(data)
        received += len(data)
print(f"{received} bytes received into {args.out}")
