/* Stand-in for libusb-1.0 with one receipt printer attached, for a machine without USB. Built as
   out/libusb-1.0.so and found through LD_LIBRARY_PATH; it has only the calls that JXPrinterSDK's
   DeviceAccessUsb makes.
   STUB_USB_ID=vvvv:pppp (hex) attaches the printer under those ids; without it no device is found.
   STUB_PRINTER_DIR (default: the current folder) holds settings.txt, the saved settings, one line
   a setting ("code length bytes...", hex), and printed.bin, where everything written that is not
   a settings command is appended.
   Settings commands, one a transfer: read 10 02 cc 52 answers 10 02 cc 52 len value; write
   10 02 cc 57 len value answers 10 02 cc 57 00, or FF when the value is longer than 27 bytes or
   len does not match; save 10 02 00 53 answers 10 02 00 53 00; restart 10 03 ... reloads the
   saved settings and answers nothing. The running settings live in memory and are loaded from
   settings.txt when the printer opens and restarts. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define LIBUSB_ERROR_IO (-1)
#define LIBUSB_ERROR_NOT_FOUND (-5)
#define LIBUSB_ERROR_TIMEOUT (-7)
#define MAX_VALUE 27

static unsigned char values[256][MAX_VALUE];
static int lengths[256];
static unsigned char reply[256];
static int reply_length;
static int printer;

static FILE *open_file(const char *name, const char *mode)
{
  char path[4096];
  const char *dir = getenv("STUB_PRINTER_DIR");
  snprintf(path, sizeof path, "%s/%s", dir && *dir ? dir : ".", name);
  return fopen(path, mode);
}

static void load_settings(void)
{
  static const unsigned char switches[] = { 0x0D, 0x10, 0x11, 0x12, 0x15, 0x16 };
  unsigned code, length, byte;
  memset(lengths, 0, sizeof lengths);
  for (size_t i = 0; i < sizeof switches; i++)
  {
    values[switches[i]][0] = 0;
    lengths[switches[i]] = 1;
  }
  FILE *file = open_file("settings.txt", "r");
  if (!file)
    return;
  while (fscanf(file, "%x %x", &code, &length) == 2 && code < 256 && length <= MAX_VALUE)
  {
    lengths[code] = length;
    for (unsigned i = 0; i < length && fscanf(file, "%x", &byte) == 1; i++)
      values[code][i] = (unsigned char)byte;
  }
  fclose(file);
}

static int save_settings(void)
{
  FILE *file = open_file("settings.txt", "w");
  if (!file)
    return 0;
  for (int code = 0; code < 256; code++)
  {
    if (!lengths[code])
      continue;
    fprintf(file, "%02X %02X", code, lengths[code]);
    for (int i = 0; i < lengths[code]; i++)
      fprintf(file, " %02X", values[code][i]);
    fprintf(file, "\n");
  }
  return fclose(file) == 0;
}

static void answer(const unsigned char *bytes, int count)
{
  if (reply_length + count > (int)sizeof reply)
    return;
  memcpy(reply + reply_length, bytes, count);
  reply_length += count;
}

/* Answers a settings command; returns 0 when the transfer is not one. */
static int settings_command(const unsigned char *data, int length)
{
  unsigned char head[5 + MAX_VALUE] = { 0x10, 0x02, data[2], data[3], 0 };
  if (data[3] == 0x52 && length == 4)
  {
    head[4] = (unsigned char)lengths[data[2]];
    memcpy(head + 5, values[data[2]], lengths[data[2]]);
    answer(head, 5 + lengths[data[2]]);
  }
  else if (data[3] == 0x57 && length >= 5)
  {
    if (data[4] == length - 5 && data[4] <= MAX_VALUE)
    {
      lengths[data[2]] = data[4];
      memcpy(values[data[2]], data + 5, data[4]);
    }
    else
      head[4] = 0xFF;
    answer(head, 5);
  }
  else if (data[2] == 0x00 && data[3] == 0x53 && length == 4)
  {
    head[4] = save_settings() ? 0x00 : 0xFF;
    answer(head, 5);
  }
  else
    return 0;
  return 1;
}

int libusb_init(void **context)
{
  if (context)
    *context = &printer;
  return 0;
}

void libusb_exit(void *context)
{
}

void *libusb_open_device_with_vid_pid(void *context, unsigned short vendor_id, unsigned short product_id)
{
  unsigned vid, pid;
  const char *id = getenv("STUB_USB_ID");
  if (!id || sscanf(id, "%x:%x", &vid, &pid) != 2 || vid != vendor_id || pid != product_id)
    return NULL;
  load_settings();
  reply_length = 0;
  return &printer;
}

int libusb_claim_interface(void *handle, int interface_number)
{
  return handle == &printer && interface_number == 0 ? 0 : LIBUSB_ERROR_NOT_FOUND;
}

int libusb_release_interface(void *handle, int interface_number)
{
  return libusb_claim_interface(handle, interface_number);
}

void libusb_close(void *handle)
{
}

int libusb_bulk_transfer(void *handle, unsigned char endpoint, unsigned char *data, int length,
                         int *transferred, unsigned int timeout)
{
  *transferred = 0;
  if (handle != &printer)
    return LIBUSB_ERROR_IO;
  /* The printer has bulk OUT 0x01 and bulk IN 0x81 alone. */
  if (endpoint != 0x01 && endpoint != 0x81)
    return LIBUSB_ERROR_NOT_FOUND;
  if (endpoint == 0x81)
  {
    if (!reply_length)
    {
      /* Nothing will arrive: wait out the timeout, as libusb does. */
      usleep(timeout * 1000);
      return LIBUSB_ERROR_TIMEOUT;
    }
    int count = reply_length < length ? reply_length : length;
    memcpy(data, reply, count);
    memmove(reply, reply + count, reply_length - count);
    reply_length -= count;
    *transferred = count;
    return 0;
  }
  if (length >= 2 && data[0] == 0x10 && data[1] == 0x03)
    load_settings();
  else if (!(length >= 4 && data[0] == 0x10 && data[1] == 0x02 && settings_command(data, length)))
  {
    FILE *file = open_file("printed.bin", "ab");
    if (!file)
      return LIBUSB_ERROR_IO;
    fwrite(data, 1, length, file);
    fclose(file);
  }
  *transferred = length;
  return 0;
}
