#!/usr/bin/env python3
"""Stand-in for the PROFIBUS DP slave (the LDM device), which cannot be had here.

Opens a pseudo-terminal and links its far end to the path given on the command line, so that
ProfiBusMonitor can open that path as its serial port (with stubs/ptyioctl.so preloaded).
It answers DP-V0 frames: diagnostic, parameterization, configuration and data exchange, with
one record of computed weights per configured channel and the cyclic command area
(index < 64 reads a register, index >= 64 writes register index - 48).
Each command executed is printed as one line: "cmd C index I value V", V the register's value.
After SIGUSR1 it acts as a device that never returns to idle: it keeps reporting the last result.

Usage: python3 stubs/dp_slave.py LINK_PATH
"""
import math
import os
import signal
import struct
import sys
import time
import tty

SLAVE_ADDR_MASK = 0x7F


def frame(body):
    """SD2 frame: 68 L L 68 body FCS 16, FCS the byte sum of the body."""
    return bytes([0x68, len(body), len(body), 0x68]) + bytes(body) + bytes([sum(body) & 0xFF, 0x16])


class Slave:
    def __init__(self):
        self.parameterized = False
        self.configured = False
        self.record_sizes = []
        self.registers = [0] * 256
        self.command = None      # (cmd, index, value) of the request in progress
        self.done = False
        self.value = 0
        self.hold = False
        self.started = time.time()

    def diagnostic(self, da, sa):
        ready = self.parameterized and self.configured
        status = [0x00 if ready else 0x02, 0x04 if ready else 0x05, 0x00, sa if ready else 0xFF, 0x00, 0x00]
        return frame([sa | 0x80, da | 0x80, 0x08, 0x3E, 0x3C] + status)

    def configure(self, data):
        # C0 07 07: 8 bytes out and in for the command area, then 20 1F (16 in) or 20 15 (6 in)
        sizes = []
        for i in range(3, len(data) - 1, 2):
            sizes.append(16 if data[i + 1] == 0x1F else 6)
        self.record_sizes = sizes
        self.configured = True

    def command_area(self, out):
        cmd, index = out[2], out[3]
        value = struct.unpack(">i", bytes(out[4:8]))[0]
        area = [out[0], out[1], 0, index, 0, 0, 0, 0]
        if cmd == 0 and self.hold and self.command:
            cmd, index, value = self.command
        if cmd == 0:
            self.command = None
            return area
        if self.command != (cmd, index, value):
            self.command, self.done = (cmd, index, value), False
            area[2] = 0x80
            return area
        if not self.done:
            register = index
            if index >= 64:
                register = index - 48
                self.registers[register] = value
            self.value = self.registers[register]
            self.done = True
            print("cmd %d index %d value %d" % (cmd, index, self.value), flush=True)
        area[2] = 0x81
        area[4:8] = struct.pack(">i", self.value)
        return area

    def records(self):
        t = time.time() - self.started
        data = []
        for ch, size in enumerate(self.record_sizes):
            net = 100.0 * (ch + 1) + round(5 * math.sin(t + ch), 2)
            gross = net + 20.0
            if size == 16:
                rec = struct.pack(">ffHBH", gross, net, ch, 0, 0)
                data += list(rec) + [0] * (16 - len(rec))
            else:
                data += list(struct.pack(">fH", net, ch))
        return data

    def answer(self, body):
        da, sa = body[0], body[1]
        if da & 0x80 and sa & 0x80 and len(body) >= 5:
            saps = (body[3], body[4])
            if saps == (0x3C, 0x3E):
                return self.diagnostic(da & SLAVE_ADDR_MASK, sa & SLAVE_ADDR_MASK)
            if saps == (0x3D, 0x3E):
                self.parameterized = True
                return b"\xE5"
            if saps == (0x3E, 0x3E):
                self.configure(body[5:])
                return b"\xE5"
            return None
        if not (self.parameterized and self.configured):
            return None
        data = self.command_area(body[3:11]) + self.records()
        return frame([sa, da, 0x08] + data)


def frames(buf):
    """Takes complete frames from the front of buf; bytes that start no frame are dropped."""
    while buf:
        if buf[0] != 0x68:
            del buf[0]
            continue
        if len(buf) < 4:
            return
        length = buf[1]
        if buf[2] != length or buf[3] != 0x68:
            del buf[0]
            continue
        if len(buf) < length + 6:
            return
        body = bytes(buf[4:4 + length])
        good = buf[4 + length] == (sum(body) & 0xFF) and buf[5 + length] == 0x16
        del buf[:length + 6]
        if good:
            yield body


def main():
    link = sys.argv[1]
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *args: sys.exit(0))
    device = Slave()
    signal.signal(signal.SIGUSR1, lambda *args: setattr(device, "hold", True))
    buf = bytearray()
    try:
        while True:
            buf += os.read(master, 4096)
            for body in frames(buf):
                reply = device.answer(body)
                if reply:
                    time.sleep(0.002)
                    os.write(master, reply)
    finally:
        os.remove(link)


if __name__ == "__main__":
    main()
